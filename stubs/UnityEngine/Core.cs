// Stand-in for the Unity engine (UnityEngine), a host program that is not on this machine: objects,
// components, 2D transforms, scenes and the frame loop (PlayerLoop) that calls the scripts by name.
// Written from what src/ calls; the example program and the tests drive PlayerLoop.Run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        public override string ToString() => $"{name} ({GetType().FullName})";

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj) => PlayerLoop.toDestroy.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            PlayerLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        // Clones the whole hierarchy with its components; references inside it point at the clones.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Clone(original, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Wake();
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            // The clone keeps the original's name, whereas Unity appends "(Clone)" to it.
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                var added = (Component)Activator.CreateInstance(c.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[c] = added;
            }
            foreach (Transform child in original.transform.children)
            {
                Transform childCopy = Clone(child.gameObject, map).transform;
                childCopy.parent = copy.transform;
                childCopy.localPosition = child.localPosition;
                childCopy.localAngle = child.localAngle;
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        // Prefabs live outside the scene: no messages reach them until they are instantiated.
        internal readonly bool live;

        internal GameObject(string name, bool prefab = false)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            live = !prefab;
            if (live) PlayerLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is sent on activation; OnEnable and OnDisable are never called, unlike in
        /// Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Inactive children are searched too, whereas Unity's GetComponentInChildren without
        /// includeInactive returns components only from active objects.
        /// </summary>
        public T GetComponentInChildren<T>() =>
            GetComponent<T>() is T own && own != null ? own : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        // Awake for the behaviours that are now active in the scene, children included.
        internal void Wake()
        {
            if (!live || PlayerLoop.loading || !activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
            {
                b.awoken = true;
                PlayerLoop.Call(b, "Awake");
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Wake();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    // 2D transform: local position, z angle and scale under a parent.
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal float localAngle;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        float angle => localAngle + (parentTransform == null ? 0 : parentTransform.angle);
        Vector3 lossyScale => parentTransform == null ? localScale : new Vector3(localScale.x * parentTransform.lossyScale.x, localScale.y * parentTransform.lossyScale.y, 1);

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) return localPosition;
                Vector3 s = parentTransform.lossyScale;
                return parentTransform.position + Rotate(new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z), parentTransform.angle);
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 v = Rotate(value - parentTransform.position, -parentTransform.angle), s = parentTransform.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z);
            }
        }

        public Quaternion rotation
        {
            get => new Quaternion { angle = angle };
            set => localAngle = value.angle - (parentTransform == null ? 0 : parentTransform.angle);
        }

        // Keeps the world pose.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public int childCount => children.Count;
        public int GetChildCount() => children.Count;
        public Transform GetChild(int index) => children[index];

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            float r = degrees * MathF.PI / 180, c = MathF.Cos(r), s = MathF.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    // The host's frame: Start before a behaviour's first message, fixed steps with FixedUpdate and
    // physics, Update, the tweens, OnGUI, then the deferred destroys and a requested scene load.
    internal static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static bool loading;
        static float fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Run(float deltaTime)
        {
            Flush();
            // Start for every behaviour before physics, also for those created by another's Start.
            for (int count = -1; count != objects.Count;)
            {
                count = objects.Count;
                Send(null);
            }
            for (fixedTime += deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Send("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Send("Update");
            DG.Tweening.DOTween.Update(deltaTime);
            Send("OnGUI");
            Flush();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void Send(string message, GameObject only = null, object arg = null)
        {
            foreach (GameObject g in only != null ? new[] { only } : objects.ToArray())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!g.activeInHierarchy || !b.enabled || b.destroyed) continue;
                    if (!b.started)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                    if (message != null) Call(b, message, arg);
                }
        }

        internal static void Call(MonoBehaviour b, string message, object arg = null)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception thrown in a script message escapes Invoke and ends the whole frame,
            // whereas Unity logs it and goes on with the other scripts.
            m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal static void Flush()
        {
            foreach (GameObject g in toDestroy.ToArray()) Kill(g);
            toDestroy.Clear();
        }

        /// <summary>
        /// Destroyed objects get no OnDestroy message, unlike in Unity.
        /// </summary>
        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
            g.transform.parent = null;
            g.destroyed = g.transform.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }
    }
}
