// The start: does the host's part. It builds scene 0, runs the frames in real time, turns typed lines
// into taps (an empty line) and clicks ("start"), and prints what the screen would show when it
// changes. Arguments set the Inspector switches; "pay" opens the Pay menu instead.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.UI;

internal static class Program
{
    static void Main(string[] args)
    {
        if (args.Contains("pay"))
        {
            new GameObject("Pay").AddComponent<Pay>();
            for (string line; (line = Console.ReadLine()) != null;)
            {
                GUILayout.typed = line;
                GUILayout.clicked = "Call Pay";
                PlayerLoop.Run(1f / 60);
            }
            return;
        }
        // The three switches are true only when the argument is present exactly as spelled here.
        Scene0.autoWin = args.Contains("autoWin");
        Scene0.autoBoss = args.Contains("autoBoss");
        Scene0.deleteSaveData = args.Contains("deleteSaveData");
        // "testRoutine=" is 12 characters, so Substring(12) keeps the rest: "testRoutine=2" gives
        // 2. With several such arguments the last wins, and a value that is not a whole number
        // makes int.Parse throw before any scene is built.
        foreach (string arg in args.Where(a => a.StartsWith("testRoutine="))) Scene0.testRoutine = int.Parse(arg.Substring(12));
        Scene0.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);

        var lines = new BlockingCollection<string>();
        // Reading runs on its own thread so frames go on while the console waits. CompleteAdding
        // at end of input lets IsCompleted end the loop once the queue is empty, and IsBackground
        // keeps a blocked read from holding the process open.
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        var shown = new Dictionary<string, string>();
        // next is when the coming frame is due, in seconds since the clock started. Sleeping until
        // then, not for a fixed dt, keeps the game on real time, and a late frame sleeps zero so
        // the next ones catch up.
        for (double next = 0; !lines.IsCompleted;)
        {
            // A target of 30 gives dt of about 0.033 s; 0 or less falls back to 60 fps.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            if (lines.TryTake(out string typed))
            {
                if (typed == "") Input.mouseDown = true;
                else if (typed == "start") UnityEngine.Object.FindObjectOfType<StartButton>()?.startButton.onClick.Invoke();
            }
            PlayerLoop.Run(dt);
            // Cleared right after the frame, so a tap is seen by exactly one frame.
            Input.mouseDown = false;
            Show(shown);
            next += dt;
            Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, next - clock.Elapsed.TotalSeconds)));
        }
    }

    // Prints the texts on screen, the overlays and panels shown or hidden, and the level progress.
    static void Show(Dictionary<string, string> shown)
    {
        var now = new Dictionary<string, string>();
        if (Scene0.canvas != null) Look(Scene0.canvas.transform, "", now);
        // Only new or changed entries are printed; one that disappears prints nothing.
        foreach (var item in now.Where(i => !shown.TryGetValue(i.Key, out string old) || old != i.Value))
            Console.WriteLine($"[{item.Key}] {item.Value}");
        shown.Clear();
        foreach (var item in now) shown[item.Key] = item.Value;
    }

    static void Look(Transform parent, string path, Dictionary<string, string> now)
    {
        foreach (Transform child in parent.children)
        {
            GameObject g = child.gameObject;
            string name = path + g.name;
            // One character per marker: five markers with only the first at alpha 1 give "#----".
            if (g.name == "LevelProgress")
                now[name] = string.Concat(child.children.Select(c => c.GetComponent<Image>().color.a > 0.99f ? "#" : "-"));
            else if (g.activeInHierarchy && g.GetComponent<Text>() is Text text && text.text != "")
                now[name] = text.text.Replace("\n", " ");
            else if (path == "" && g.GetComponent<Image>() != null)
                now[name] = g.activeInHierarchy ? "shown" : "hidden";
            // Recursion enters every child, inactive ones included, joining names with "/", as in
            // "EndPanel/Scores/Best".
            Look(child, name + "/", now);
        }
    }
}
