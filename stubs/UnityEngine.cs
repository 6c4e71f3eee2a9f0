// Stand-in for the Unity engine: not Unity, only the objects, components and player loop that the
// game's scripts call, following the Unity rules they rely on (listed in the README), plus the
// host's few calls (Engine: build and reload a scene, step frames of 1/60 s, touch the screen,
// hear the devices).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // A destroyed object equals null, as in Unity.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // The copy and each child copy get "(Clone)" appended to their names here, whereas
            // Unity adds it only to the root of the copy.
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.SetParent(parent, false);
            copy.SetActive(original.activeSelf);
            foreach (var c in original.components)
                if (c is Transform t)
                {
                    copy.transform.localPosition = t.localPosition;
                    copy.transform.localScale = t.localScale;
                    copy.transform.eulerAngles = t.eulerAngles;
                }
                else
                {
                    // Components are copied field by field, so references to objects inside the
                    // original hierarchy still point at the original. Unity redirects such
                    // references to the matching copies.
                    var clone = (Component)c.MemberwiseClone();
                    copy.Attach(clone);
                }
            foreach (var child in original.transform.children)
                Instantiate(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Only GameObjects are destroyed here, and at once. Unity also destroys a component passed
        /// to Destroy, and delays destruction until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                go.Destroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 eulerAngles { get; set; }
        public Transform parent => parentTransform;

        // World position: the parents' positions added up (the stand-in has no rotation or canvas scale).
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                position = world;
            gameObject.ActiveChanged(wasActive);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect { get; set; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
                Engine.behaviours.Add(behaviour);
                behaviour.Wake();
            }
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found)
                    return found;
            return default;
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's GetComponentInChildren without
        /// arguments, which skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            foreach (var child in transform.children)
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            ActiveChanged(wasActive);
        }

        // Switching off stops the coroutines below; switching on wakes what has not woken yet.
        internal void ActiveChanged(bool wasActive)
        {
            if (wasActive == activeInHierarchy)
                return;
            foreach (var behaviour in Behaviours())
                if (wasActive)
                    behaviour.StopAllCoroutines();
                else
                    behaviour.Wake();
        }

        IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var c in components)
                if (c is MonoBehaviour b)
                    yield return b;
            foreach (var child in transform.children.ToArray())
                foreach (var b in child.gameObject.Behaviours())
                    yield return b;
        }

        internal void Destroy()
        {
            foreach (var b in Behaviours())
                b.StopAllCoroutines();
            foreach (var child in transform.children.ToArray())
                child.gameObject.Destroy();
            transform.parent?.children.Remove(transform);
            destroyed = true;
            foreach (var c in components)
                c.destroyed = true;
            Engine.objects.Remove(this);
        }

        public static GameObject Find(string name)
        {
            foreach (var o in Engine.objects)
                if (o.name == name && o.activeInHierarchy)
                    return o;
            return null;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (awoken || !gameObject.activeInHierarchy)
                return;
            awoken = true;
            Call("Awake");
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Messages and methods named in strings are found by name, private ones too.
        internal object Call(string method)
        {
            if (!methods.TryGetValue((GetType(), method), out var found))
                for (var type = GetType(); found == null && type != null; type = type.BaseType)
                    found = methods[(GetType(), method)] = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return found?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            // On an inactive object the coroutine is silently marked done and never runs, where
            // Unity refuses to start it and logs an error.
            if (!gameObject.activeInHierarchy)
                coroutine.done = true;
            else
            {
                Engine.coroutines.Add(coroutine);
                coroutine.Resume();
            }
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines)
                if (c.owner == this)
                    c.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.now + time));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        double resumeAt;
        Coroutine waitFor;
        int frame;

        internal bool Ready => !done && Time.frameCount > frame && Time.now >= resumeAt - 1e-6 && (waitFor == null || waitFor.done);

        internal void Resume()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            frame = Time.frameCount;
            waitFor = routine.Current as Coroutine;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The host's part of the stand-in: the scene's lists and the player loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();

        /// <summary>Scene builders by name, for SceneManager.LoadScene.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>Where PlayerPrefs are kept between runs; null keeps them in memory only.</summary>
        public static string prefsFile;

        /// <summary>Where Debug.Log writes.</summary>
        public static System.IO.TextWriter log = System.IO.TextWriter.Null;

        /// <summary>One short line for what a device would do: a sound played, a vibration.</summary>
        public static event Action<string> Report;
        internal static void Tell(string line) => Report?.Invoke(line);

        /// <summary>Touches the screen: Input.GetMouseButtonDown(0) is true in the next frame.</summary>
        public static void Touch() => Input.pending = true;

        /// <summary>Drops every object of the scene.</summary>
        internal static void Clear()
        {
            foreach (var o in objects.ToArray())
                if (o.transform.parent == null)
                    o.Destroy();
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            Input.pending = false;
        }

        /// <summary>Runs whole frames for the given game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
                Step();
        }

        /// <summary>One frame: Starts, Updates, coroutines, then the Invokes that are due.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            Input.down = Input.pending;
            Input.pending = false;

            var live = behaviours.ToArray();
            foreach (var b in live)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (var b in live)
                if (Runs(b) && b.started)
                    b.Call("Update");

            foreach (var c in coroutines.ToArray())
                if (c.Ready && !c.owner.destroyed)
                    c.Resume();
            coroutines.RemoveAll(c => c.done);

            foreach (var call in invokes.ToArray())
                if (call.due <= Time.now + 1e-6)
                {
                    invokes.Remove(call);
                    if (!call.target.destroyed)
                        call.target.Call(call.method);
                }

            Input.down = false;
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
    }
}
