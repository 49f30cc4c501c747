using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>A game started through the example's scene, driven by the host's commands; what it writes is kept.</summary>
public sealed class Game : IDisposable
{
    static readonly TextWriter Standard = Console.Out;
    public readonly string Dir;
    public StringWriter Out = new StringWriter();
    public Host Host;
    public Scene Scene { get { return Host.Scene; } }

    public Game(int seed = 1, string dir = null, Action beforeStart = null)
    {
        Dir = dir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Start(seed, beforeStart);
    }

    /// <summary>A fresh start of the player on the same save folder.</summary>
    public void Start(int seed = 1, Action beforeStart = null)
    {
        Console.SetOut(Out);
        EngineLoop.Reset();
        UnityEngine.Random.InitState(seed);
        Scr_SoundController.SoundEffectLevel = Scr_SoundController.UIEffectLevel = Scr_SoundController.MusicEffectLevel = 1;
        beforeStart?.Invoke();
        Host = new Host(Dir);
    }

    public void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    public T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    public bool Active(string name) { return GameObject.Find(name) != null; }

    /// <summary>The blocks of the level being played, in hierarchy order.</summary>
    public Scr_Block[] Blocks() { return Scene.Levels.GetComponentsInChildren<Scr_Block>(); }

    public void Tap(Scr_Block block)
    {
        Vector3 p = Scene.Camera.WorldToScreenPoint(block.transform.position);
        Run(FormattableString.Invariant($"touch {p.x} {p.y}"));
    }

    /// <summary>Taps a block until it goes; returns the taps it took.</summary>
    public int Mine(Scr_Block block)
    {
        int taps = 0;
        while (block.gameObject.activeInHierarchy && taps < 20) { Tap(block); ++taps; }
        return taps;
    }

    public Scr_Tool Tool(string name) { return Scene.Tools.GetComponentsInChildren<Scr_Tool>().Single(t => t.name == name); }

    public void Dispose()
    {
        Console.SetOut(Standard);
        if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
    }
}
