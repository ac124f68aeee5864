/*
 * Shows a black background and an animated icon, loads the "Level" scene asynchronously, then
 * snaps and enables the main camera and tells GameManager that loading is over. The object
 * survives the scene change through DontDestroyOnLoad and destroys itself once it is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public GameObject LoadingBG;
    public GameObject LoadingIcon;
    Animator LoadIconAnimator;

    void Awake()
    {
        // The animator has to be fetched before StartLoadingAnimation triggers it.
        LoadIconAnimator = LoadingIcon.GetComponent<Animator>();
        LoadingBG.SetActive(false);
        LoadingIcon.SetActive(false);
        DontDestroyOnLoad(this.gameObject);
        StartLoadingAnimation();
        StartCoroutine(LoadLevelAfter(.4f));
    }


    IEnumerator LoadLevelAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        AsyncOperation asyncOp = SceneManager.LoadSceneAsync("Level");
        float t = 1;
        // Waits for the load to finish and for about 1 s of frame time to pass. For example, a
        // load that completes in 0.3 s still keeps the icon up until t drops below zero.
        while (!asyncOp.isDone || (t > 0))
        {
            t -= Time.deltaTime;
            yield return null;
        }

        System.GC.Collect();
        LoadingIcon.SetActive(false);
        yield return new WaitForSeconds(0.01f);
        // Camera.main here belongs to the newly loaded scene; it snaps to its target before
        // following is enabled.
        Camera.main.GetComponent<MainCameraScript>().ResetPosition();
        Camera.main.GetComponent<MainCameraScript>().Enable();

        yield return new WaitForSeconds(0.01f);
        GameManager.Instance.NotifyLoadingOver();

        yield return new WaitForSeconds(0.1f);
        LoadingBG.SetActive(false);
        LoadingIcon.SetActive(false);
        Destroy(this.gameObject);
    }

    private void Update()
    {
        // Pins the icon's local position every frame.
        LoadingIcon.transform.localPosition = new Vector3(0, 0, -2f);
    }
    public void StartLoadingAnimation()
    {
        LoadingBG.SetActive(true); //black background
        LoadingIcon.SetActive(true);
        LoadIconAnimator.SetTrigger("StartAnimation");
    }

}
