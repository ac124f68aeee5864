/*
 * Checks the main camera's follow script in the level. It covers the bounds taken from the view
 * size, the lead of 5 ahead of the target, the sea following in x, the stop while time is paused,
 * the lead animations and the shakes. xUnit builds a new instance for each test, so the
 * constructor starts a fresh run and takes the camera and its target each time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests
{
    MainCameraScript cam;
    Transform target;

    public CameraTests()
    {
        Run.Start();
        Run.Frames(2);
        cam = Camera.main.GetComponent<MainCameraScript>();
        target = cam.TargetT;
    }

    /// <summary>
    /// How far the camera is ahead of the target in x; the follow tests show it settles at 5.
    /// </summary>
    float Lead()
    {
        return cam.transform.position.x - target.position.x;
    }

    [Fact]
    public void ScreenBoundsComeFromTheViewSize()
    {
        // Height is twice orthographicSize 5, so 10; width is 10 times the 16/9 aspect, about
        // 17.78; the up and down children sit half a height above and below.
        Assert.Equal(10, cam.ScreenH);
        Assert.Equal(17.78f, cam.ScreenW, 2);
        Assert.Equal(5, cam.transform.Find("up").localPosition.y);
        Assert.Equal(-5, cam.transform.Find("down").localPosition.y);
        target.position = new Vector3(10, 3);
        Run.Frames(1 / 60f);
        // The target at x 10 puts the camera at 15, with the x bounds half a width either side of
        // it; the y bounds stay at 5 and -5 because the camera keeps y at 0.
        Assert.Equal(15 - cam.ScreenW / 2, cam.MinX);
        Assert.Equal(15 + cam.ScreenW / 2, cam.MaxX);
        Assert.Equal(5, cam.MaxY);
        Assert.Equal(-5, cam.MinY);
    }

    [Fact]
    public void CameraFollowsTheTargetAndHoldsStillWhilePaused()
    {
        Transform sea = cam.SeaT;
        target.position = new Vector3(3, 2);
        Run.Frames(1 / 60f);
        // The target at x 3 gives camera x 8 through the lead of 5; the camera keeps y 0 despite
        // the target's 2, and the sea takes the camera's x but keeps its own y of -4.
        Assert.Equal(new[] { 8f, 0, 8, -4 }, new[] { cam.transform.position.x, cam.transform.position.y, sea.position.x, sea.position.y });

        Time.timeScale = 0;
        target.position = new Vector3(20, 0);
        Run.Frames(1 / 60f);
        Assert.Equal(8, sea.position.x);
        Assert.Equal(8, cam.transform.position.x);
        cam.ResetPosition();
        Assert.Equal(25, cam.transform.position.x);
    }

    [Fact]
    public void LeadEasesBackAndForthOneAnimationAtATime()
    {
        // Pulling back eases the lead down toward 2. The push made during that animation is
        // ignored, so the lead settles at 2 and stays there. Only a push made after the pull has
        // ended eases it back to 5.
        cam.PullBackCamera();
        Run.Frames(0.5f);
        Assert.InRange(Lead(), 2.1f, 4.9f);
        cam.PushCameraToDefaultPosition();
        Run.Frames(0.6f);
        Assert.Equal(2, Lead());
        Run.Frames(1);
        Assert.Equal(2, Lead());
        cam.PushCameraToDefaultPosition();
        Run.Frames(1.1f);
        Assert.Equal(5, Lead());
    }

    [Fact]
    public void ShakeMovesUpAndDownThenEndsAndVibratesOnEveryCall()
    {
        for (int shake = 0; shake < 2; shake++)
        {
            cam.ShakeCamera();
            cam.ShakeCamera();
            List<float> ys = new List<float>();
            for (int i = 0; i < 60; i++)
            {
                Run.Frames(1 / 60f);
                ys.Add(cam.transform.position.y);
            }
            // One shake: the call's first step and one frame's, at 10 units/s.
            Assert.Equal(20 / 60f, ys[0], 4);
            // A sign change between successive y steps marks a turn of direction; one shake makes
            // eight such turns and ends back at 0.
            Assert.Equal(8, Enumerable.Range(1, ys.Count - 2).Count(i => (ys[i] - ys[i - 1]) * (ys[i + 1] - ys[i]) < 0));
            Assert.Equal(0, ys.Last());
        }
        // Two rounds of two calls give four vibrations, so a call made while a shake is running
        // still vibrates.
        Assert.Equal(4, Run.Log.ToString().Split("Handheld.Vibrate").Length - 1);

        cam.ShakeDuringHeadStart(true);
        List<float> jitter = new List<float>();
        for (int i = 0; i < 30; i++)
        {
            Run.Frames(1 / 60f);
            jitter.Add(cam.transform.position.y);
        }
        // The head-start jitter stays between 0 and 0.4 and varies by at least 0.01; switching it
        // off returns y to 0 within one frame.
        Assert.InRange(jitter.Min(), 0, 0.4f);
        Assert.InRange(jitter.Max(), jitter.Min() + 0.01f, 0.4f);
        cam.ShakeDuringHeadStart(false);
        Run.Frames(1 / 60f);
        Assert.Equal(0, cam.transform.position.y);
    }
}
