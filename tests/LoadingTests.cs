/*
 * Checks the loading screen handoff. The screen shows first and the level is built later. Once
 * loading ends, the screen is destroyed and hidden, GameManager is told, and the camera follows
 * the player.
 */
using UnityEngine;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void LoadingScreenShowsThenLevelStartsWithTheCameraFollowing()
    {
        Run.Start();
        Loading loading = (Loading)Object.FindObjectOfType(typeof(Loading));
        Assert.True(loading.LoadingBG.activeSelf && loading.LoadingIcon.activeSelf);
        // The waits add up to 0.3, 0.9 and 2.0: no camera exists yet at 0.3, loading is still
        // running at 0.9, and it has finished by 2.0.
        Run.Frames(0.3f);
        Assert.Null(Camera.main);
        Run.Frames(0.6f);
        Assert.True(loading);
        Assert.False(GameManager.Instance.IsLoadingOver);

        Run.Frames(1.1f);
        // A destroyed component tests false through Object's bool operator, and the children's
        // activeSelf shows they were also hidden before that.
        Assert.False(loading);
        Assert.False(loading.LoadingBG.activeSelf || loading.LoadingIcon.activeSelf);
        Assert.True(GameManager.Instance.IsLoadingOver);
        Transform target = Camera.main.GetComponent<MainCameraScript>().TargetT;
        // Camera x 5 is the lead of 5 ahead of the player at 0, so moving the player to 3 gives 8.
        Assert.Equal(5, Camera.main.transform.position.x);
        target.position = new Vector3(3, 0);
        Run.Frames(1 / 60f);
        Assert.Equal(8, Camera.main.transform.position.x);
    }
}
