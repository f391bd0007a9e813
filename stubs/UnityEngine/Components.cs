// Stand-in for the Unity engine's camera, animator, audio, sprites, immediate-mode GUI, saved
// preferences, log and application calls, which can't be had here. There is no renderer and no
// sound: what would be drawn is kept for the host to print, and what would be heard is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main =>
            Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
                .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Animator : Behaviour
    {
        // The parameters set so far, by name; a trigger stands as true.
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public bool applyRootMotion;

        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"[sound] {clip.name} at volume {volume:0.##}");
    }

    public enum TextAnchor { UpperCenter }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        internal static readonly List<(Rect position, string text, GUIStyle style)> labels = new List<(Rect, string, GUIStyle)>();

        // Host-facing: the labels drawn in the last frame.
        public static IReadOnlyList<(Rect position, string text, GUIStyle style)> Labels => labels;
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add((position, text, style));
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>(StringComparer.Ordinal);

        // Host-facing: every saved key.
        public static IReadOnlyDictionary<string, int> Saved => saved;
        public static int GetInt(string key) => saved.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // Opens nothing: prints the address.
        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
    }
}
