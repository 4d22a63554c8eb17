// Plays the engine's part: registers the scene builders, starts scene 0 (or the index given as
// the argument, as the editor plays whichever scene is open) and feeds the player's input, one
// command a line, until its end or until the game quits.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        EngineHost.Reset("PlayerPrefs.txt");
        Scenes.Register();
        EngineHost.LoadScene(args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 0);
        string line;
        while (!EngineHost.quit && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
        return 0;
    }
}

/// <summary>
/// The player's input: "wait SECONDS", "call TYPE.METHOD [ARGS]" (a tap on a button) and
/// "key Escape" (the back key, for one frame). A line it can't carry out is reported.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        EngineHost.output(string.Format(CultureInfo.InvariantCulture, "{0,9} > {1}", "", line.Trim()));
        try
        {
            switch (words[0])
            {
                case "wait":
                    EngineHost.Advance(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "key":
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    break;
                case "call":
                    Call(words[1], words.Skip(2).ToArray());
                    break;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
        }
        catch (Exception e)
        {
            EngineHost.output("cannot do \"" + line.Trim() + "\": " + e.Message);
        }
    }

    // Enum values by name, a Vector3 as x,y,z, the rest as invariant text.
    static object Parse(string text, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type == typeof(Vector3))
        {
            float[] xyz = text.Split(',').Select(part => float.Parse(part, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Call(string target, string[] args)
    {
        string[] parts = target.Split('.');
        Component component = EngineHost.Find(parts[0]);
        if (component == null)
        {
            throw new ArgumentException("no " + parts[0] + " in the scene");
        }
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            throw new ArgumentException("no public " + parts[0] + "." + parts[1] + " taking " + args.Length + " arguments");
        }
        object[] values = method.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray();
        EngineHost.Tap(() =>
        {
            object result = method.Invoke(component, values);
            if (result is IEnumerator)
            {
                ((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
            }
        });
    }
}
