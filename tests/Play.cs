// Plays the example's scene 0 frame by frame with fixed time steps, as the start does, with the
// PlayerPrefs in a temporary file and what the stand-ins print kept in Output.
using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    internal const string Played = "FirstTimeplay=1\nNeedTutorial=1\n";
    static StringWriter output = new StringWriter();
    internal static string Output => output.ToString();

    internal static GameController Begin(string prefs = Played, bool stillWheel = true, bool autoWin = false, bool autoBoss = false, bool deleteSaveData = false)
    {
        PlayerPrefs.path = Path.GetTempFileName();
        File.WriteAllText(PlayerPrefs.path, prefs);
        DOTween.KillAll();
        UnityEngine.Random.generator = new System.Random(1);
        Console.SetOut(output = new StringWriter());
        (Scene0.autoWin, Scene0.autoBoss, Scene0.deleteSaveData) = (autoWin, autoBoss, deleteSaveData);
        Scene0.Register();
        SceneManager.LoadScene(0);
        PlayerLoop.Run(0);
        // A wheel that only turns when a test turns it.
        if (stillWheel) MovementRotines.instance.rotines = new[] { new MovementRotine { movements = new Movement[0] } };
        Seconds(1);
        return GameController.instance;
    }

    internal static void Seconds(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++) PlayerLoop.Run(1f / 60);
    }

    internal static void Tap()
    {
        Input.mouseDown = true;
        PlayerLoop.Run(1f / 60);
        Input.mouseDown = false;
    }

    internal static Transform Wheel => UnityEngine.Object.FindObjectOfType<Explodable>().transform;

    // Stops the wheel at the given angle, fires the waiting arrow and lets it land.
    internal static void Shoot(float angle)
    {
        Wheel.DOKill();
        Wheel.rotation = Quaternion.Euler(0, 0, angle);
        Tap();
        Seconds(0.8f);
    }

    // Six green arrows 60 degrees apart, then the precision shots' pause.
    internal static void ShootGreens()
    {
        for (int i = 0; i < 6; i++) Shoot(60 * i);
        Seconds(1.7f);
    }

    internal static int Count(string text) => Output.Split(text).Length - 1;
}
