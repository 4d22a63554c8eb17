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
        UnityEngine.Random.InitState(7);
        pressedCursor = -1;
        EngineHost.LoadScene(scene);
    }

    public static GameManager Game { get { return EngineHost.Find<GameManager>(); } }

    /// <summary>The key a player presses for the tile under the control cursor, or none.</summary>
    public static string RightKey(TILETYPE type)
    {
        switch (type)
        {
            case TILETYPE.LEFT: return "LEFT";
            case TILETYPE.RIGHT: return "RIGHT";
            case TILETYPE.COMING: return null;
            default: return "MIDDLE";
        }
    }

    static int pressedCursor;

    /// <summary>Plays the forward run for that long, pressing keyFor's key once on each beat.</summary>
    public static void Forward(float seconds, Func<TILETYPE, string> keyFor)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Run("wait " + (1 / 60f).ToString(System.Globalization.CultureInfo.InvariantCulture));
            GameManager game = Game;
            int now = game.nowMapIndexWhenControl * 100 + game.nowTileIndexWhenControl;
            if (GameManager.nowGameState == GAMESTATE.GOING && Time.timeScale > 0 && now != pressedCursor)
            {
                pressedCursor = now;
                string key = keyFor(GameManager.nowTileType);
                if (key != null)
                {
                    Run("wait 0.1", "call GameManager.ChangeKeyState " + key);
                }
            }
        }
    }

    /// <summary>Runs until the control cursor reaches that tile, then a moment more: the time to press for it.</summary>
    public static void UntilCursor(int map, int tile)
    {
        for (int i = 0; i < 6000 && !(Game.nowMapIndexWhenControl == map && Game.nowTileIndexWhenControl == tile); i++)
        {
            Run("wait 0.0166667");
        }
        Run("wait 0.1");
    }

    /// <summary>Whether the right key to raise the next tile home is RIGHT, by the tile's turn and isWidth.</summary>
    public static bool RaiseIsRight()
    {
        GameManager game = Game;
        int map = game.comingExpressNum == 0 ? game.nowMapIndex : game.comingMapIndex;
        int tile = game.comingExpressNum == 0 ? game.nowTileIndex : game.comingTileIndex;
        bool isTurn = game.mapList[map].turnTile.Contains(tile);
        return game.mapList[map].tileInfo[tile].isWidth == isTurn;
    }

    /// <summary>Raises the next tile home with the right key, or the wrong one.</summary>
    public static void Raise(bool right = true)
    {
        Run("call GameManager.ComingPlayerDirection " + (RaiseIsRight() == right ? "true" : "false"));
    }

    /// <summary>Waits until the scarecrow stands still on its tile on the way home.</summary>
    public static void Settle()
    {
        for (int i = 0; i < 600; i++)
        {
            Run("wait 0.05");
            Vector3 tile = Game.nowMap.tile[Game.nowTileIndex].position;
            Vector3 player = Game.player.transform.position;
            if (!Game.isMove && tile.x == player.x && tile.z == player.z)
            {
                return;
            }
        }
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
