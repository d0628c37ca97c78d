// The start: builds the main scene, shows the home panel, then plays the commands read on standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int d = Array.IndexOf(args, "--data");
        if (d >= 0 && d + 1 < args.Length)
            Application.persistentDataPath = Path.GetFullPath(args[d + 1]); // the folder is made on first use
        int c = Array.IndexOf(args, "--cloud");
        if (c >= 0 && c + 1 < args.Length)
            SavedGame.folder = Path.GetFullPath(args[c + 1]); // the service's slots, shared by the player's devices
        Scene.Build();
        EngineHost.Run(1f);
        bool echo = Console.IsInputRedirected;
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (echo && line.Trim().Length > 0) EngineHost.Output("> " + line.Trim());
            if (!Commands.Execute(line)) break;
        }
    }
}
