// A player's commands, one a line: each runs the frames it needs and prints through EngineHost.Output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public const string Help = "wait S | click PATH | back | touch X Y | move X Y | release | slide PATH V | " +
        "scroll PATH X | pause | resume | screen | quit";

    // Runs one command line; false once the player quits or the game asks to close.
    public static bool Execute(string line)
    {
        var p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0 || p[0].StartsWith("#")) return !EngineHost.QuitRequested;
        string rest = line.Trim().Substring(p[0].Length).Trim();
        try
        {
            switch (p[0])
            {
                case "quit": return false;
                case "wait": EngineHost.Run(F(p[1])); break;
                case "click":
                    var go = Find(rest);
                    if (go == null) break;
                    var sel = go.GetComponent<Selectable>();
                    if (sel != null && !sel.interactable) Out("note: " + rest + " is disabled");
                    EngineHost.Click(go);
                    EngineHost.Step();
                    break;
                case "back": EngineHost.KeyDown(KeyCode.Escape); EngineHost.Step(); break;
                case "touch": EngineHost.TouchDown(new Vector2(F(p[1]), F(p[2]))); EngineHost.Step(); break;
                case "move": EngineHost.TouchMove(new Vector2(F(p[1]), F(p[2]))); EngineHost.Step(); break;
                case "release": EngineHost.TouchUp(); EngineHost.Step(); break;
                case "slide":
                    var slider = Find<Slider>(rest.Substring(0, rest.Length - p[p.Length - 1].Length).Trim());
                    if (slider == null) break;
                    slider.value = F(p[p.Length - 1]);
                    EngineHost.Step();
                    break;
                case "scroll":
                    var sr = Find<ScrollRect>(rest.Substring(0, rest.Length - p[p.Length - 1].Length).Trim());
                    if (sr == null) break;
                    EngineHost.TouchDown(new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f));
                    EngineHost.Step();
                    sr.horizontalNormalizedPosition = F(p[p.Length - 1]);
                    EngineHost.TouchUp();
                    EngineHost.Step();
                    break;
                case "pause":
                case "resume": EngineHost.ApplicationPause(p[0] == "pause"); EngineHost.Step(); break;
                case "screen": Screen(); break;
                default: Out("error: unknown command '" + p[0] + "' (" + Help + ")"); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
        {
            Out("error: bad arguments: " + line.Trim() + " (" + Help + ")");
        }
        return !EngineHost.QuitRequested;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Out(string s) { EngineHost.Output(s); }

    static IEnumerable<Transform> Kids(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }

    // A path of names from a root, as `screen` prints it; "Name[k]" is the k-th (from 0) child so named.
    public static GameObject Find(string path)
    {
        IEnumerable<Transform> level = Scene.Roots.ConvertAll(r => r.transform);
        Transform t = null;
        foreach (var seg in path.Split('/'))
        {
            var m = Regex.Match(seg, @"^(.*)\[(\d+)\]$");
            string name = m.Success ? m.Groups[1].Value : seg;
            int k = m.Success ? int.Parse(m.Groups[2].Value) : 0;
            t = null;
            foreach (var c in level)
                if (c.name == name && k-- == 0) { t = c; break; }
            if (t == null) break;
            level = Kids(t);
        }
        if (t == null) Out("error: no object " + path);
        else if (!t.gameObject.activeInHierarchy) Out("error: not shown: " + path);
        else return t.gameObject;
        return null;
    }

    static T Find<T>(string path) where T : Component
    {
        var go = Find(path);
        var c = go == null ? null : go.GetComponent<T>();
        if (go != null && c == null) Out("error: no " + typeof(T).Name + " on " + path);
        return c;
    }

    // What the screen shows: visible texts, visible raw images' textures, dimmed buttons, the ball and the racket.
    static void Screen()
    {
        foreach (var r in Scene.Roots) Walk(r.transform, r.name, 1);
        if (Time.timeScale == 0) Out("time: paused");
        var gm = GameManager.Instance;
        if (gm == null) return;
        foreach (var (name, c) in new (string, Component)[] { ("ball", gm.ball), ("racket", gm.racket) })
        {
            var pos = c.transform.localPosition; // from the screen centre
            Out(name + ": " + pos.x.ToString("0", CultureInfo.InvariantCulture) + " " +
                pos.y.ToString("0", CultureInfo.InvariantCulture) + (c.gameObject.activeInHierarchy ? "" : " (hidden)"));
        }
    }

    // scale: the size relative to the root; a thing shrunk to (near) nothing is not seen
    static void Walk(Transform t, string path, float scale)
    {
        if (!t.gameObject.activeInHierarchy || scale < 0.01f) return;
        var tx = t.GetComponent<Text>();
        if (tx != null && tx.enabled && !string.IsNullOrEmpty(tx.text) && tx.color.a > 0 && tx.canvasRenderer.GetAlpha() > 0)
            Out(path + ": " + tx.text);
        var ri = t.GetComponent<RawImage>();
        if (ri != null && ri.enabled && ri.texture != null && ri.color.a > 0)
            Out(path + ": texture " + (string.IsNullOrEmpty(ri.texture.name) ? "" : ri.texture.name + " ") + ri.texture.width + "x" + ri.texture.height);
        var b = t.GetComponent<Button>();
        if (b != null && b.image != null && b.image.color.a < 1) // a dimmed button
            Out(path + ": button alpha " + b.image.color.a.ToString("0.###", CultureInfo.InvariantCulture));
        var seen = new Dictionary<string, int>();
        foreach (var c in Kids(t))
        {
            seen.TryGetValue(c.name, out int k);
            seen[c.name] = k + 1;
            Walk(c, path + "/" + c.name + (k > 0 ? "[" + k + "]" : ""), scale * Mathf.Min(c.localScale.x, c.localScale.y));
        }
    }
}
