using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the ad SDKs hold static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, from the first scene, and runs its frames.
static class Run
{
    public static StringWriter Log;

    public static void Start(Action<Settings, AdMedManager> change = null)
    {
        Console.SetOut(Log = new StringWriter());
        Engine.Reset();
        Engine.AddScene("Level", Program.Level);
        Program.FirstScene(change);
    }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
            Engine.Step(1 / 60f);
    }
}
