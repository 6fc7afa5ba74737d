// Plain stand-in for the Unity engine: the player loop, time, input and screen, and the host calls that drive them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const float FixedStep = 0.02f;
        internal static List<GameObject> scene = new();
        internal static List<Object> destroying = new();
        static List<(MonoBehaviour owner, IEnumerator routine, double wake)> waiting = new();
        internal static double now, fixedTime;

        // Host call: an empty scene at time 0.
        public static void Reset()
        {
            scene.Clear();
            destroying.Clear();
            waiting.Clear();
            Resources.assets.Clear();
            now = fixedTime = 0;
            // The screen is fixed at 1024 by 768, where Unity reports the real window size.
            Screen.width = 1024;
            Screen.height = 768;
        }

        // Host calls: input for the next frame only.
        public static void Key(KeyCode key) => Input.keys.Add(key);

        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown = true;
        }

        // Host call: one frame, in Unity's order.
        public static void Frame(float deltaTime)
        {
            now += deltaTime;
            foreach (var g in scene.Where(g => g.transform.parent is null).ToArray())
                Refresh(g);
            foreach (var b in Behaviours())
                if (!b.started)
                {
                    b.started = true;
                    // Start is the first message a behaviour gets, and Awake is never sent, unlike
                    // Unity, which calls Awake when the object is loaded or created.
                    Send(b, "Start");
                }
            for (; fixedTime + FixedStep <= now + 1e-6; fixedTime += FixedStep)
            {
                Time.deltaTime = FixedStep;
                foreach (var b in Behaviours())
                    if (b.started)
                        Send(b, "FixedUpdate");
                Physics.Simulate(FixedStep);
            }
            Time.deltaTime = deltaTime;
            foreach (var b in Behaviours())
                if (b.started)
                    Send(b, "Update");
            foreach (var w in waiting.ToArray())
                if (w.wake <= now + 1e-6)
                {
                    waiting.Remove(w);
                    if (w.owner && w.owner.gameObject.activeInHierarchy)
                        Step(w.owner, w.routine);
                }
            foreach (var o in destroying.ToArray())
                Remove(o);
            destroying.Clear();
            Input.keys.Clear();
            Input.mouseDown = false;
        }

        static MonoBehaviour[] Behaviours() => Active<MonoBehaviour>();

        // The components of type T on every object active in the scene.
        internal static T[] Active<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        // OnEnable for each behaviour under g that has just become active in the scene.
        internal static void Refresh(GameObject g)
        {
            if (!scene.Contains(g))
                return;
            foreach (var b in g.Tree().SelectMany(x => x.GetComponents<MonoBehaviour>()).ToArray())
            {
                // Only OnEnable is sent here. A behaviour whose object goes inactive gets no
                // OnDisable, unlike Unity, which sends it on deactivation.
                bool was = b.enabledCalled;
                b.enabledCalled = b.gameObject.activeInHierarchy;
                if (b.enabledCalled && !was)
                    Send(b, "OnEnable");
            }
        }

        // Runs a coroutine to its next yield: WaitForSeconds wakes it after that time, anything else next frame.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((owner, routine, now + (routine.Current is WaitForSeconds w ? w.seconds : 1e-5)));
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        static void Remove(Object o)
        {
            foreach (var b in (o as GameObject)?.Tree().SelectMany(x => x.GetComponents<MonoBehaviour>()) ?? new[] { o as MonoBehaviour })
                if (b && b.started)
                    Send(b, "OnDestroy");
            o.destroyed = true;
            if (o is Component c)
                c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                g.transform.parent = null;
                foreach (var x in g.Tree().ToArray())
                {
                    scene.Remove(x);
                    x.destroyed = true;
                    x.components.ForEach(k => k.destroyed = true);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.now;
    }

    public enum KeyCode { Space, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, A }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new();
        internal static bool mouseDown;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    // Engine.Reset sets a 4:3 size; the host may change it.
    public static class Screen
    {
        public static int width, height;
    }
}
