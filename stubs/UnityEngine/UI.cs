// Stand-in for Unity's UI, events, scene loading and immediate-mode GUI (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.SceneManagement, GUILayout). The host registers the scenes it builds
// and answers GUILayout with what the user typed and clicked.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int? requested;

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;

        // Destroys the old objects, builds the scene, then wakes the new objects once all exist.
        internal static void LoadPending()
        {
            if (requested is not int index) return;
            requested = null;
            PlayerLoop.toDestroy.AddRange(PlayerLoop.objects);
            PlayerLoop.Flush();
            PlayerLoop.loading = true;
            scenes[index]();
            PlayerLoop.loading = false;
            foreach (GameObject g in PlayerLoop.objects.ToArray()) g.Wake();
        }
    }
}

namespace UnityEngine
{
    public static class GUILayout
    {
        internal static string typed, clicked;
        public static string TextField(string text) => typed ?? text;
        public static bool Button(string text) => clicked == text;
        public static void Space(float pixels) { }
    }
}
