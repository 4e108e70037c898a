// Starts the game on the example's scene, with a save folder of its own, and drives it as a
// player would: taps, touches, tilt and waiting.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly string saves = Path.Combine(Path.GetTempPath(), "moto-tests-" + Guid.NewGuid());

    protected GameTest()
    {
        Application.persistentDataPath = saves;
        Scene.Load();
        Host.Frame();
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(saves))
        {
            Directory.Delete(saves, true);
        }
    }

    /// <summary>Quits the game and starts it again on the same saves.</summary>
    protected static void Restart()
    {
        Host.Quit();
        Scene.Load();
        Host.Frame();
    }

    protected static void Click(string path) => Assert.True(Scene.Click(path), "cannot tap " + path);
    protected static bool Shown(string path) => Scene.Find(path) != null;
    protected static string Text(string path) => Scene.Find(path).GetComponent<Text>().text;

    /// <summary>From the home screen into a stage of a category, until the race waits for its tap.</summary>
    protected static GameController OpenStage(int category = 1, int cell = 1)
    {
        Click("UI/HomePanel/ButtonStart");
        Click("UI/ClassifyPanel/Content/Classify" + category);
        Click("UI/StagePanel/Scroll/Content/Page/Cell" + cell);
        Host.Run(6);
        if (Shown("UI/GuidePanel/ButtonOK"))
        {
            Click("UI/GuidePanel/ButtonOK");
        }
        return UnityEngine.Object.FindObjectsOfType<GameController>()[0];
    }

    /// <summary>The AudioSource that AudioManager plays a sound (or "Music") through.</summary>
    protected static AudioSource Sound(string name) => GameObject.Find("AudioManager").transform.Find(name).GetComponent<AudioSource>();

    /// <summary>Holds a finger on the right half of the screen: the bike accelerates.</summary>
    protected static void Accelerate(float seconds) => Scene.Touch(1500, 300, seconds);
}
