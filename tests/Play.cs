using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the game on the scene builders and plays it with example/'s commands.</summary>
public static class Play
{
    public static readonly List<string> Lines = new List<string>();

    /// <summary>Switches the device on at that scene, with the prefs stored in the file (none: a new device).</summary>
    public static void Launch(int scene, string prefsFile = null, string lang = "en_US.UTF-8")
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        EngineHost.Reset(prefsFile);
        DataManager.getInstance.Init();
        Lines.Clear();
        EngineHost.output = Lines.Add;
        Scenes.Register();
        EngineHost.LoadScene(scene);
    }

    public static string NewPrefsFile(params string[] values)
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, values);
        return file;
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    public static bool Saw(string text)
    {
        return Lines.Any(line => line.Contains(text));
    }
}
