// Stand-in for the Unity engine's player loop: the world of scene objects, scene loading, the
// script life cycle (Awake, Start, Update, OnApplicationPause), game time with Invoke and
// coroutines, and the input that the start (host/) feeds in. Not Unity: only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const float FrameTime = 0.05f;
        internal static readonly List<GameObject> world = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<Timer> timers = new List<Timer>();
        static List<Action> later = new List<Action>();
        static bool loading;
        internal static float time;
        internal static string next;
        public static string scene { get; private set; }
        public static bool quit { get; internal set; }

        class Timer
        {
            public MonoBehaviour owner; public string method; public IEnumerator routine;
            public float due, repeat;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Drops every object not kept by DontDestroyOnLoad, builds the scene, wakes it.</summary>
        public static void LoadScene(string name)
        {
            // Old objects are removed before the builder is looked up, so an unknown scene leaves
            // an empty world. Unity keeps the current scene when a load fails.
            foreach (GameObject g in world.Where(g => !g.kept).ToList()) Remove(g);
            scene = name;
            loading = true;
            if (scenes.TryGetValue(name, out Action build)) build();
            else Debug.Log("Scene '" + name + "' couldn't be loaded");
            loading = false;
            Wake();
        }

        /// <summary>A prefab: an asset outside the world, copied in by Instantiate.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        public static IEnumerable<GameObject> Active() { return world.Where(g => g.activeInHierarchy).ToList(); }

        /// <summary>
        /// The scripts of the removed object receive no OnDisable or OnDestroy, unlike in Unity.
        /// </summary>
        internal static void Remove(GameObject g)
        {
            g.destroyed = true;
            world.Remove(g);
            timers.RemoveAll(t => t.owner.gameObject == g);
        }

        static List<MonoBehaviour> Scripts()
        {
            return Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Wake()
        {
            if (loading) return;
            foreach (MonoBehaviour s in Scripts())
                if (!s.awoken) { s.awoken = true; Send(s, "Awake"); }
        }

        /// <summary>Calls a script's method by name whatever its access; an exception is logged, as Unity does.</summary>
        public static void Send(MonoBehaviour s, string method, params object[] args)
        {
            MethodInfo m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(s, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }

        static bool Live(MonoBehaviour s) { return !s.gameObject.destroyed && s.gameObject.activeInHierarchy; }

        public static void Frame()
        {
            // Game time advances by exactly FrameTime each frame, whereas Unity's frame time
            // varies.
            time += FrameTime;
            List<Action> now = later;
            later = new List<Action>();
            foreach (Action a in now) a();
            foreach (MonoBehaviour s in Scripts())
                if (s.awoken && !s.started && Live(s)) { s.started = true; Send(s, "Start"); }
            foreach (MonoBehaviour s in Scripts())
                if (s.started && Live(s)) Send(s, "Update");
            foreach (Timer t in timers.OrderBy(t => t.due).ToList())
            {
                if (t.due > time || !timers.Remove(t)) continue;
                // A coroutine whose object is inactive waits here and resumes once the object is
                // active again. Unity stops coroutines when their object is deactivated.
                if (t.routine != null) { if (Live(t.owner)) Step(t); else timers.Add(t); continue; }
                t.due += t.repeat;
                timers.Add(t);
                Send(t.owner, t.method);
            }
            Input.down = Input.up = Input.escape = false;
            if (next != null) { string n = next; next = null; LoadScene(n); }
        }

        public static void Wait(float seconds)
        {
            for (float end = time + seconds - FrameTime / 2; time < end;) Frame();
        }

        /// <summary>Touches the first point, slides through the others and lifts, a frame each.</summary>
        public static void Drag(params Vector3[] points)
        {
            Input.down = true;
            foreach (Vector3 p in points)
            {
                Input.held = true;
                Input.position = p;
                Frame();
            }
            Input.held = false;
            Input.up = true;
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.escape = key == KeyCode.Escape;
            Frame();
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour s in Scripts()) Send(s, "OnApplicationPause", paused);
        }

        internal static void Later(Action action) { later.Add(action); }

        internal static void InvokeRepeating(MonoBehaviour owner, string method, float delay, float rate)
        {
            timers.Add(new Timer { owner = owner, method = method, due = time + delay, repeat = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == owner && t.method == method);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Step(new Timer { owner = owner, routine = routine });
        }

        static void Step(Timer t)
        {
            try { if (!t.routine.MoveNext()) return; }
            catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message); return; }
            WaitForSeconds w = t.routine.Current as WaitForSeconds;
            t.due = time + (w != null ? w.seconds : 0);
            timers.Add(t);
        }

        /// <summary>For tests: an empty world, kept objects included, at time zero.</summary>
        internal static void Reset()
        {
            world.Clear();
            timers.Clear();
            later.Clear();
            time = 0;
            next = scene = null;
            quit = false;
        }

        internal static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)", true);
            copy.tag = original.tag;
            copy.active = original.active;
            copy.components.Clear();
            Dictionary<object, object> map = new Dictionary<object, object> { { original, copy } };
            foreach (Component c in original.components)
            {
                Component k = c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            copy.transform = (Transform)map[original.transform];
            foreach (Component k in copy.components)
                for (Type type = k.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(k);
                        if (v != null && map.TryGetValue(v, out object mine)) f.SetValue(k, mine);
                    }
            world.Add(copy);
            Wake();
            return copy;
        }
    }
}
