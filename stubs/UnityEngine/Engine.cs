// Stand-in for the Unity engine's player loop (Time, Screen, Input and the frame itself), which
// can't be had here. Engine is the host-facing part: the example and the tests load a scene into
// it and step it frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const double Epsilon = 1e-6;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static int frame;
        static readonly List<string> errors = new List<string>();

        internal sealed record Pending(MonoBehaviour owner, string method, double dueAt);

        public static IReadOnlyList<GameObject> Objects => objects;
        // What the scripts threw; Unity logs such an exception and goes on with the frame.
        public static IReadOnlyList<string> Errors => errors;

        // Unloads everything, as loading a new scene does, and sets the clock and the screen back.
        public static void Reset()
        {
            foreach (var o in objects.ToList())
                Object.DestroyImmediate(o);
            coroutines.Clear();
            invokes.Clear();
            errors.Clear();
            GUI.labels.Clear();
            Input.keysDown.Clear();
            SceneManagement.SceneManager.requestedScene = -1;
            Time.timeScale = 1;
            Time.now = 0;
            Time.deltaTime = 0;
        }

        // One frame: Awake, Start, Update, due Invokes, coroutines, OnGUI; objects that are not
        // active and behaviours that are disabled are passed over.
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (var b in Behaviours())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            foreach (var b in Behaviours())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in Behaviours())
                if (b.isActiveAndEnabled)
                    Send(b, "Update");
            foreach (var p in invokes.ToList())
                if (Time.now + Epsilon >= p.dueAt && p.owner.gameObject.activeInHierarchy)
                {
                    invokes.Remove(p);
                    Send(p.owner, p.method);
                }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            foreach (var c in coroutines.ToList())
                if (!c.done && c.Due && c.owner.isActiveAndEnabled)
                    Guard(c.owner, "coroutine", c.Step);
            GUI.labels.Clear();
            foreach (var b in Behaviours())
                if (b.isActiveAndEnabled)
                    Send(b, "OnGUI");
            Input.keysDown.Clear();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Send(MonoBehaviour b, string message)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
                Guard(b, message, () => method.Invoke(b, null));
        }

        static void Guard(MonoBehaviour b, string where, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                var error = $"{inner.GetType().Name} in {b.GetType().Name}.{where} on {b.name}: {inner.Message}";
                errors.Add(error);
                Console.WriteLine(error);
            }
        }
    }

    public static class Time
    {
        // Scaled game time since the scene loaded: Invoke and WaitForSeconds count it.
        internal static double now;
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum KeyCode { D }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        // Host-facing: the key is down during the next frame.
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }
}
