using System;
using UnityEngine;

// Plays the host's part, as Unity would: builds the scenes, which are not written as scene files, and runs the
// frames. Objects are built inactive, their fields set, then activated.
public static class Program
{
    public static void Main()
    {
        Engine.AddScene("Level", Level);
        FirstScene();
        for (int i = 0; i < 5 * 60; i++)
            Engine.Step(1 / 60f);
    }

    // The ad mediation, which keeps itself across scenes, and the loading screen. change sets the inspector fields
    // otherwise before the objects wake.
    public static void FirstScene(Action<Settings, AdMedManager> change = null)
    {
        GameObject ads = new GameObject("AdMedManager");
        ads.SetActive(false);
        Settings settings = ads.AddComponent<Settings>();
        settings.admobInterstitalAdId = "admob-interstitial";
        settings.admobVideoAdId = "admob-video";
        settings.isPokktEnabled = true;
        settings.energy = settings.maxEnergy = 5;
        AdMedManager manager = ads.AddComponent<AdMedManager>();
        manager.PocketAppId = "pokkt-app";
        manager.PocketSecurityKey = "pokkt-key";
        change?.Invoke(settings, manager);
        ads.SetActive(true);

        GameObject loadingObject = new GameObject("Loading");
        loadingObject.SetActive(false);
        Loading loading = loadingObject.AddComponent<Loading>();
        loading.LoadingBG = Child(loadingObject, "LoadingBG");
        loading.LoadingIcon = Child(loadingObject, "LoadingIcon");
        loading.LoadingIcon.AddComponent<Animator>();
        loadingObject.SetActive(true);
    }

    public static void Level()
    {
        GameObject player = new GameObject("Player");
        GameObject sea = new GameObject("Sea");
        sea.transform.position = new Vector3(0, -4);

        GameObject game = new GameObject("GameManager");
        game.SetActive(false);
        game.AddComponent<GameManager>();
        game.AddComponent<DailyBonusManager>().DailyBonus = 50;
        game.SetActive(true);

        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.SetActive(false);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 5;
        camera.aspect = 16 / 9f;
        Child(cameraObject, "up");
        Child(cameraObject, "down");
        MainCameraScript follow = cameraObject.AddComponent<MainCameraScript>();
        follow.TargetT = player.transform;
        follow.SeaT = sea.transform;
        cameraObject.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
