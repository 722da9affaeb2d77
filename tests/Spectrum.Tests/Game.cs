using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one game at a time, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scene "Spectrum" as examples/Spectrum gives it.
static class Game {
    static StringWriter printed;

    // Loads the level, runs its first frame and takes away the monster that the first frame spawns,
    // so that only a test's own monsters are about. It stops at once, so it shoots no bullet before it goes.
    public static GameManager Load() {
        printed = new StringWriter();
        // Console output goes to a fresh writer on each load, so Printed holds only this load's
        // lines.
        Console.SetOut(printed);
        Program.SetUp();
        Host.Load("Spectrum");
        Host.Frame();
        foreach (Monster m in Manager.monsters) {
            m.enabled = false;
            UnityEngine.Object.Destroy(m.gameObject);
        }
        Host.Frame();
        return Manager;
    }

    public static GameManager Manager {
        // The manager is looked up by name on every call, so after a reload it gives the new one.
        get { return (GameManager)Find("Game Manager").GetComponent(typeof(GameManager)); }
    }

    public static Character Hero {
        get { return Manager.character; }
    }

    public static GameObject Find(string name) {
        // A name that is not found gives null, so Manager and the like throw when there is no
        // manager.
        return Host.Objects.FirstOrDefault(o => o.name == name);
    }

    public static int Count(string name) {
        return Host.Objects.Count(o => o.name.Contains(name));
    }

    public static string Printed {
        get { return printed.ToString(); }
    }

    public static string Screen {
        get { return string.Join("\n", Host.Labels); }
    }

    public static void Run(float seconds) {
        // The frame count is seconds over deltaTime, rounded. With frames of 1/60 s, Run(1.5f)
        // plays 90 frames.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Host.Frame();
    }

    // The key goes down for a frame, then up for a frame.
    public static void Press(string key) {
        Host.KeyDown(key);
        Host.Frame();
        Host.KeyUp(key);
        Host.Frame();
    }

    public static Monster Add(float x, float y, int type) {
        Manager.addMonster(x, y, Hero, type);
        // This relies on addMonster appending the new monster to the end of monsters.
        return (Monster)Manager.monsters[Manager.monsters.Count - 1];
    }

    public static void Near(float expected, float actual) {
        // The tolerance is 0.05 either way.
        Assert.InRange(actual, expected - 0.05f, expected + 0.05f);
    }
}
