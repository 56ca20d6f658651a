// Stand-in for the rest of the Unity engine (UnityEngine) that the scripts call: camera, blank
// placeholder sprites, input fed by the host, PlayerPrefs kept in a file, logging, time and sound that
// prints the clip played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Orthographic camera; Camera.main is the first active one.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 1, nearClipPlane = 0.3f;
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    // A blank placeholder of the given size.
    public class Sprite : Object
    {
        public Bounds bounds;
        internal Sprite(string name, Vector2 size) { this.name = name; bounds = new Bounds { size = size }; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public static class Input
    {
        internal static bool mouseDown;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    // Integers kept in a file, one "key=value" a line.
    public static class PlayerPrefs
    {
        static string file = "player.prefs";
        static Dictionary<string, int> values;

        internal static string path { get => file; set { file = value; values = null; } }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip sound) => Console.WriteLine($"Sound: {sound.name}" + (pitch != 1 ? $" pitch {pitch}" : "") + (loop ? " (loop)" : ""));
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }
}
