// Starts a fresh game the way example/Program does, on its own data folder, and drives it with
// the player's commands. The engine is static: tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class P
{
    public static readonly List<string> Out = new List<string>();
    public static string Dir;
    // Every static field of the game's scripts as the program starts (Panel.nbMoving, MoneyLabel.money,
    // ItemShop.current, FixeObject.*, Ads.Banner._isShowing, the singletons, ...).
    static readonly List<(FieldInfo f, object v)> statics = typeof(Common).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly); })
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToList();

    // A fresh game (a new data folder unless one is given, to restart on kept data; the cloud folder
    // if given, as the example's --cloud), shown for 1 s.
    public static void Start(int seed = 1, string dir = null, string cloud = null)
    {
        EngineHost.Reset();
        PluginScript.Reset(); CollectionEventManager.Reset(); FacebookPlugin.Reset(); LocalNotif.Reset();
        UnityEngine.Advertisements.Advertisement.Reset(); SavedGame.folder = cloud;
        foreach (var (f, v) in statics) f.SetValue(null, v);
        Scene.Roots.Clear();
        if (dir == null) { End(); dir = Path.Combine(Path.GetTempPath(), "balltest-" + Guid.NewGuid().ToString("N")); }
        Directory.CreateDirectory(Dir = dir);
        Application.persistentDataPath = dir;
        Out.Clear();
        EngineHost.Output = Out.Add;
        UnityEngine.Random.InitState(seed);
        Scene.Build();
        EngineHost.Run(1);
    }

    // Same data folder, program started again.
    public static void Restart(int seed = 2) { Start(seed, Dir); }

    public static void End()
    {
        if (Dir != null && Directory.Exists(Dir)) Directory.Delete(Dir, true);
        Dir = null;
    }

    public static void Do(params string[] lines) { foreach (var l in lines) Commands.Execute(l); }

    public static bool Until(Func<bool> done, float seconds = 15)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) EngineHost.Step();
        return done();
    }

    public static GameUIManager UI => GameUIManager.Instance;
    public static Common C => Common.Instance;
    public static GameManager GM => GameManager.Instance;
    public static string Current => UI.current.name;

    public static void Near(float want, float got, float tol = 0.01f) => Assert.InRange(got, want - tol, want + tol);
    public static void Same(Color want, Color got) { Near(want.r, got.r); Near(want.g, got.g); Near(want.b, got.b); }

    public static bool Saw(string s) => Out.Any(l => l.Contains(s));
    public static void Seen(string s) => Assert.True(Saw(s), "not reported: " + s + "\n" + string.Join("\n", Out.TakeLast(30)));
    public static void NotSeen(string s) => Assert.False(Saw(s), "reported: " + s);

    public static GameObject Go(string path) => Commands.Find(path);
    public static bool Shown(string path) => Commands.Find(path) != null;
    public static string Text(string path) => Go(path).GetComponent<Text>().text;

    public static T Get<T>(object o, string field)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(f.IsStatic ? null : o);
        }
        throw new MissingFieldException(o.GetType().Name, field);
    }

    public static int NbMoving => (int)typeof(Panel).GetField("nbMoving", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

    // Play: from the play button until the ball drops (the countdown, and the tutorial on the first round).
    public static void Round()
    {
        Until(() => !Panel.isMoving);
        Do("click Canvas/PlayButton");
        Assert.True(Until(() => GM.isPlaying), "round did not start");
    }

    // The finger drags the racket aside; the ball falls; the game-over panel settles.
    public static void Miss()
    {
        Do("touch 540 960", "move 1080 960", "release");
        Assert.True(Until(() => !GM.isPlaying), "ball not lost");
        Do("wait 1.5");
    }
}

// Each test starts its own game and drops its data folder afterwards.
public abstract class GameTest : IDisposable
{
    // An exception in the game's code is logged by the engine and the frame goes on: it fails the test.
    public void Dispose()
    {
        var errors = P.Out.Where(l => l.StartsWith("Error:")).ToList();
        P.End();
        Assert.Empty(errors);
    }
}
