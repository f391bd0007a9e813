using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game's statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty save and a level scene built by LevelScene, as the example
/// builds it, and fails if a script threw along the way.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.DeleteAll();
        Mainmenu.selectedLevel = 0;
        Mainmenu.rateTargetAttempt = 2;
        CustomControls.isPlayerDead = false;
        LevelScene.Build();
    }

    public void Dispose() => Assert.Empty(Engine.Errors);

    protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static string TextOf(string name) => Get<Text>(name).text;

    protected static void Wait(float seconds, int fps = 50)
    {
        for (int frames = (int)Math.Round(seconds * fps); frames > 0; frames--)
            Engine.Step(1f / fps);
    }

    protected static bool Tap(string name) => Get<Button>(name).OnPointerClick();

    /// <summary>What the action prints: sounds, analytics events, logs.</summary>
    protected static string Printed(Action action)
    {
        var before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(before);
        }
        return output.ToString();
    }
}
