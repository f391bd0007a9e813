// Does Unity's part for the level scene: loads it, runs its frames and hands it the player's taps
// and keys, from commands read one a line from standard input (the README lists them).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// With the invariant culture, float.Parse and the printed numbers use a point, so "wait 1.5" reads
// as one and a half seconds on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
LevelScene.Build();
string line;
// Reading ends at the end of input, where ReadLine gives null.
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0)
        continue;
    // Every non-blank line is echoed before it runs, comment lines too, so the output shows each
    // command above its result.
    Console.WriteLine("> " + line);
    if (line.StartsWith("#"))
        continue;
    try
    {
        // The line is not empty after Trim, so words has at least one entry for Run's words[0].
        Commands.Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }
    catch (Exception e)
    {
        // Reflection wraps an exception thrown by the called method in TargetInvocationException;
        // its inner exception carries the message worth printing.
        var cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
        Console.WriteLine($"  cannot: {cause.Message}");
    }
    // Scene 1 is this level scene: Unity loads it afresh, keeping static fields and PlayerPrefs.
    if (UnityEngine.SceneManagement.SceneManager.requestedScene == 1)
    {
        // This check follows every command, failed ones too, so a reload requested by a tap
        // happens before the next line is read.
        LevelScene.Build();
        Console.WriteLine("[scene] the level scene is loaded afresh");
    }
}

static class Commands
{
    /// <summary>
    /// Static members are included, so call reaches static methods and show lists static fields.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

    public static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // wait SECONDS [FPS] runs round(SECONDS × FPS) frames of 1/FPS each. So "wait 2"
                // is 100 frames of 0.02 s, "wait 1 30" is 30 frames of 1/30 s, and "wait 0.001"
                // rounds to 0 frames.
                int fps = words.Length > 2 ? int.Parse(words[2]) : 50;
                for (int frames = (int)Math.Round(float.Parse(words[1]) * fps); frames > 0; frames--)
                    Engine.Step(1f / fps);
                break;
            case "key":
                // A key name must match a KeyCode name exactly; an unknown one throws and is
                // reported by the loop.
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                break;
            case "tap":
                var button = Find(words[1]).GetComponent<Button>() ?? throw new ArgumentException($"{words[1]} has no Button");
                if (!button.OnPointerClick())
                    Console.WriteLine("  the tap does not reach it: inactive or not interactable");
                break;
            case "call":
                Call(words);
                break;
            case "set":
                Set(words);
                break;
            case "move":
                Find(words[1]).transform.position = new Vector3(float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
                break;
            case "turn":
                var turned = Find(words[1]).transform;
                // Only the yaw changes; the x and z angles of the rotation are kept.
                turned.eulerAngles = new Vector3(turned.eulerAngles.x, float.Parse(words[2]), turned.eulerAngles.z);
                break;
            case "show":
                if (words.Length > 1)
                    Show(Find(words[1]));
                else
                    Show();
                break;
            default:
                throw new ArgumentException($"no command '{words[0]}'");
        }
    }

    /// <summary>
    /// When several objects share a name, the first one in Engine.Objects is returned.
    /// </summary>
    static GameObject Find(string name) =>
        Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException($"no object '{name}'");

    static (string type, string member) Split(string word)
    {
        // The word is split at its last dot, and a dot at index 0 or no dot at all is refused.
        // "Timer.levelTime" gives ("Timer", "levelTime").
        int dot = word.LastIndexOf('.');
        return dot > 0 ? (word[..dot], word[(dot + 1)..]) : throw new ArgumentException($"'{word}' is not COMPONENT.MEMBER");
    }

    /// <summary>
    /// The short class name is matched, so the first component with that name is taken.
    /// </summary>
    static Component ComponentOf(GameObject o, string type) =>
        o.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == type) ?? throw new ArgumentException($"{o.name} has no {type}");

    // call OBJECT COMPONENT.METHOD [ARG...]
    static void Call(string[] words)
    {
        var (type, name) = Split(words[2]);
        var component = ComponentOf(Find(words[1]), type);
        var args = words.Skip(3).ToArray();
        // A method is picked by name and argument count only, so when overloads share a count, the
        // first one found is used. Each word is converted to its parameter's type by Parse.
        var method = component.GetType().GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException($"{type} has no public {name} taking {args.Length} argument(s)");
        var result = method.Invoke(method.IsStatic ? null : component,
            method.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
        if (method.ReturnType != typeof(void))
            Console.WriteLine("  = " + Format(result));
    }

    // set OBJECT COMPONENT.FIELD VALUE, or set CLASS.FIELD VALUE for a static field
    static void Set(string[] words)
    {
        // The member word is second to last in both forms: words[2] in "set OBJ C.F V" and
        // words[1] in "set C.F V". More than three words means an object is named.
        var (type, name) = Split(words[^2]);
        object target = null;
        Type owner;
        if (words.Length > 3)
        {
            target = ComponentOf(Find(words[1]), type);
            owner = target.GetType();
        }
        else
            owner = typeof(Gameover).Assembly.GetTypes().FirstOrDefault(t => t.Name == type) ?? throw new ArgumentException($"no class '{type}'");
        var field = owner.GetField(name, Members) ?? throw new ArgumentException($"{type} has no public field {name}");
        field.SetValue(field.IsStatic ? null : target, Parse(words[^1], field.FieldType));
    }

    /// <summary>
    /// Enums parse by name, and everything else goes through Convert.ChangeType, so "1.5" becomes
    /// the float 1.5 and "true" a bool.
    /// </summary>
    static object Parse(string text, Type type) =>
        type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    // The active texts, the GUI labels of the last frame, the time scale and the saved preferences.
    static void Show()
    {
        // Only enabled, non-empty texts on objects active in the hierarchy are printed.
        foreach (var text in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Text>()))
            if (text.enabled && text.text.Length > 0)
                Console.WriteLine($"  {text.name}: {Format(text.text)}");
        foreach (var label in GUI.Labels)
            Console.WriteLine($"  label: {Format(label.text)} (font size {label.style.fontSize})");
        Console.WriteLine($"  time scale: {Time.timeScale}");
        Console.WriteLine("  saved: " + string.Join(", ", PlayerPrefs.Saved.Select(p => $"{p.Key}={p.Value}")));
    }

    // One object's state and its components' public fields.
    static void Show(GameObject o)
    {
        var t = o.transform;
        Console.WriteLine($"  {o.name}: {(o.activeSelf ? "active" : "inactive")}{(o.activeInHierarchy ? "" : ", hidden")}, tag {o.tag}, " +
            $"layer {o.layer}, position {t.position}, rotation {t.eulerAngles}, scale {t.localScale}");
        foreach (var c in o.GetComponents<Component>().Where(c => c is not Transform))
        {
            Console.WriteLine($"  {c.GetType().Name}{(c is Behaviour { enabled: false } ? " (disabled)" : "")}");
            // Behaviour's own fields and constants are left out.
            foreach (var f in c.GetType().GetFields(Members).Where(f => f.DeclaringType != typeof(Behaviour) && !f.IsLiteral))
                Console.WriteLine($"    {f.Name}{(f.IsStatic ? " (static)" : "")}: {Format(f.GetValue(f.IsStatic ? null : c))}");
        }
    }

    /// <summary>
    /// The order of cases matters. A string is itself enumerable and must be caught first, and a
    /// dictionary must come before the general IEnumerable case. A destroyed Unity object tests
    /// false. Floats keep up to three decimals, so 0.33333 prints 0.333 and 2 prints 2.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        string s => "\"" + s.Replace("\n", "\\n") + "\"",
        UnityEngine.Object o => o ? o.name : "destroyed",
        float f => f.ToString("0.###"),
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => $"{k}={Format(d[k])}")) + "}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => value.ToString(),
    };
}
