using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game as the example runs it: the example's scenes and commands on a fresh
/// engine, with its own save folder. Disposing it fails the test if a game message threw.
/// </summary>
public sealed class Run : IDisposable
{
    public readonly string dir;
    public readonly StringWriter output = new StringWriter();

    public Run(string dir = null, int seed = 7)
    {
        Engine.Reset();
        // The game keeps these between scene loads; a new launch starts them afresh.
        typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(Purchaser).GetField("m_StoreExtensionProvider", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Purchaser.instance = null;
        GooglePlay.isLogged = false;
        TestInternet.internetAccess = true;
        AdSystem.interCounter = 0;
        FallingDownController.resetUsed = 0;
        UnityEngine.Random.InitState(seed);
        this.dir = dir ?? Path.Combine(Path.GetTempPath(), "falling-tests", Guid.NewGuid().ToString("N"));
        Engine.SetDataPath(this.dir);
        System.Console.SetOut(output);
        Scenes.Register();
        SceneManager.LoadScene("Start");
    }

    /// <summary>Runs example commands; returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        StringWriter w = new StringWriter();
        foreach (string c in commands) Host.Run(c, w);
        return w.ToString();
    }

    public void ToMenu() { Do("wait 1.1", "click IntroMenu onFullClick", "click IntroMenu onFullClick", "wait 0.2"); }

    /// <summary>From launch into play; the obstacles are stopped unless wanted.</summary>
    public void ToPlay(bool obstacles = false)
    {
        ToMenu();
        Do("click Controller Play", "wait 4.1");
        Get<MisslesCreator>().isActive = obstacles;
    }

    /// <summary>Taps up and falls again, so the player stays on screen while time passes.</summary>
    public void Hover(float seconds)
    {
        for (float t = 0; t < seconds; t += 1) Do("touch 540 960", "wait 0.5", "release", "wait 0.5");
    }

    public T Get<T>() where T : Component
    {
        return Engine.Objects.Select(g => g.GetComponent<T>()).First(c => c != null);
    }

    public IEnumerable<T> All<T>() where T : Component
    {
        return Engine.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null);
    }

    public GameObject Obj(string name) { return Engine.Objects.First(g => g.name == name); }

    public string Text(string name) { return Obj(name).GetComponent<UnityEngine.UI.Text>().text; }

    public bool Shown(string name) { return Engine.Objects.Any(g => g.name == name && g.activeInHierarchy); }

    public bool Playing(AudioController.SoundType type)
    {
        return AudioController.instance.sounds[(int)type].audio.Any(s => s.isPlaying);
    }

    public void Dispose()
    {
        Assert.Empty(Engine.errors);
    }
}
