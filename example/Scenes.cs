// The scene builders: engine scenes are not written, so each builder makes only the objects and
// inspector values that the scripts look up, with blank placeholders for art.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene(0, Title);
        EngineHost.RegisterScene(1, Game);
        EngineHost.RegisterScene(2, Tutorial);
        EngineHost.RegisterScene(3, Opening);
    }

    static GameObject Make(string name, Transform parent = null, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.parent = parent;
        return go;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    static Image Cover(string name, float alpha, Transform parent = null)
    {
        Image image = Make<Image>(name, parent);
        image.color.a = alpha;
        return image;
    }

    static SoundManager Sounds(bool isTitle)
    {
        SoundManager sounds = Make<SoundManager>("SoundManager");
        sounds.isTitle = isTitle;
        Transform parent = sounds.transform;
        sounds.InGameBgm = Make<AudioSource>("InGameBgm", parent);
        sounds.TitleBgm = Make<AudioSource>("TitleBgm", parent);
        sounds.Fever = Make<AudioSource>("Fever", parent);
        sounds.Finish = Make<AudioSource>("Finish", parent);
        sounds.Miss = Make<AudioSource>("Miss", parent);
        sounds.Jumping = Make<AudioSource>("Jumping", parent);
        sounds.Seeding = Make<AudioSource>("Seeding", parent);
        sounds.Oasis = Make<AudioSource>("Oasis", parent);
        sounds.Wrong = Make<AudioSource>("Wrong", parent);
        return sounds;
    }

    static void Title()
    {
        TitleManager title = Make<TitleManager>("TitleManager");
        title.scarecrow = Make("Scarecrow", null, typeof(Animator));
        title.bestScore = Make<Text>("BestScore");
        title.muteSprite = new Sprite("SpeakerOff");
        title.noMuteSprite = new Sprite("SpeakerOn");
        Make("Title_KOR");
        Make("Title_JAP");
        Make("Title_CHN");
        Make("Title_ENG");
        Make<Text>("ExitText", Make("ExitPopUp").transform);
        Make("Play");
        Cover("Logo", 0);
        Cover("Fade", 1);
        Make<Image>("Speaker");
        Sounds(true);

        TreeBook book = Make<TreeBook>("TreeBook");
        Make<Image>("TreePanelImage", book.transform);
        Make("TreeBookObject", book.transform);
        Make<Text>("TextImgText", Make("TextImgObject", book.transform, typeof(RectTransform)).transform);
        Make("TextObject", book.transform, typeof(RectTransform));
        Transform treeList = Make("TreeList", book.transform).transform;
        for (int i = 1; i <= 20; i++)
        {
            Transform tree = Make("Tree" + i, treeList).transform;
            Make("Tree" + i + "Image", tree);
            Make("Tree" + i + "Lock", tree);
        }
    }

    static void Opening()
    {
        Make<OpeningMnager>("OpeningMnager");
        Make("MainCamera", null, typeof(Camera));
        Cover("Fade", 1);
        Make("Wind");
        Make("Crow1", null, typeof(Animator)).transform.position = new Vector3(-10, 3, 0);
        Make("Crow2", null, typeof(Animator)).transform.position = new Vector3(-12, 4, 0);
        Make<AudioSource>("windSound");
        Make<AudioSource>("birdSound");
    }

    /// <summary>The game run's UI, player, camera and sounds, shared with the tutorial.</summary>
    static void Stage()
    {
        Sounds(false);

        Make<UIManager>("UIManager");
        Make<Text>("Score");
        Make<Text>("Combo");
        Make<Image>("SpeedBar");
        Make<Image>("WaterBar");
        Make<Text>("NewTree");
        Make("ClearBonus");
        Transform result = Make("Result").transform;
        Make<Text>("ResultScore", result);
        Make("NewRecord", result);
        Make<Text>("AdsText", Make("AdsPopUp").transform);
        Cover("Fade", 1);

        GameObject player = Make("Player");
        player.tag = "Player";
        Make("Scarecrow", player.transform, typeof(Animator)).transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

        Transform view = Make<CameraManager>("ViewCamera").transform;
        Make("MainCamera", view, typeof(Camera)).transform.localPosition = new Vector3(-5, 7, -5);
    }

    static void Game()
    {
        Stage();
        GameManager game = Make<GameManager>("GameManager");
        game.animationSpeed = 1.3f;
        game.nowMap = Map(FirstMap, 1, true, Vector3.zero);
        game.nowMap.tag = "FirstMap";
        Levels(game);
    }

    static void Tutorial()
    {
        Stage();
        Make("TutorialPanel");
        Make<Text>("TutorialText");
        Make<TouchUI>("TutorialLeft").tag = "BeforeBtn";
        Make<TouchUI>("TutorialMiddle");
        Make<TouchUI>("TutorialRight").tag = "NextBtn";
        GameManager_tutorial tutorial = Make<GameManager_tutorial>("GameManager");
        tutorial.isTutorial = true;
        tutorial.animationSpeed = 1.3f;
        tutorial.nowMap = Map(TutorialMap, 1, false, Vector3.zero);
        tutorial.nowMap.tag = "FirstMap";
        // The way home's keys: from tile 13 on the path runs across (isWidth), and at the turns
        // below the other key raises the way.
        tutorial.nowMap.turnTile = new int[] { 4, 9, 12, 13, 14, 15, 17 };
        for (int i = 13; i < TutorialMap.Length; i++)
        {
            tutorial.nowMap.tileInfo[i].isWidth = true;
        }
        Levels(tutorial);
    }

    /// <summary>The level prefabs, their weights and the map counts, on either manager.</summary>
    static void Levels(MonoBehaviour manager)
    {
        string[][] layouts = { Level1, Level2, Level3, Level4, Level5 };
        int[][] weights = { new int[] { 50, 50 }, new int[] { 60, 40 }, new int[] { 50, 50 }, new int[] { 70, 30 }, new int[] { 50, 50 } };
        for (int level = 1; level <= 5; level++)
        {
            manager.GetType().GetField("mapLevel" + level).SetValue(manager, Prefabs(layouts[level - 1], level));
            manager.GetType().GetField("mapLevel" + level + "Prob").SetValue(manager, weights[level - 1]);
        }
        manager.GetType().GetField("levelMapCount").SetValue(manager, new int[] { 3, 5, 7, 9, 10000 });
    }

    // The maps, a letter a tile: N empty sand, L and R the arrows where the path turns, S an oasis,
    // O a circle, C a COMING tile.
    public const string FirstMap = "NNNNLNNSNNRNN";
    // Read off GameManager_tutorial: its stops ask for sand at 1-3, the LEFT arrow at 4, oases at
    // 5-7, the RIGHT arrow at 8, oases at 9-10 (the fifth drink starts fever), sand that fever
    // plants up to 23 and the COMING tile at 24. The arrows and the circle at 12, 14 and 17 are
    // passed in fever and end the runs of trees that the way home takes in one go.
    public const string TutorialMap = "NNNNLSSSRSSNRNLNNONNNNNNCNNNNNN";
    public static readonly string[] Level1 = { "NNLNNSNNRNN", "NSNNRNNNLNNN" };
    public static readonly string[] Level2 = { "NNONLNSSNRNN", "NRNNNLNSNN" };
    public static readonly string[] Level3 = { "NNLNCNRNSNN", "NSNRNNLNNONNN" };
    public static readonly string[] Level4 = { "NLNSNRNNCNN", "NNRNSNLNON" };
    public static readonly string[] Level5 = { "NSNLNNRNSNNN", "NNLNONRNCNN" };

    static GameObject[] Prefabs(string[] layouts, int stageNum)
    {
        // The first of each level runs across (isWidth), the second along.
        return layouts.Select((layout, i) => EngineHost.MakePrefab(Map(layout, stageNum, i == 0, Vector3.zero).gameObject)).ToArray();
    }

    /// <summary>
    /// Lays the tiles from the map's position, +x first and switching between +x and +z at each
    /// arrow, and sets width and height so that the next map starts one step past the last tile.
    /// </summary>
    public static MapManager Map(string layout, int stageNum, bool isWidth, Vector3 position)
    {
        MapManager map = Make<MapManager>("Map");
        map.transform.position = position;
        map.stageNum = stageNum;
        map.typeTile = new TILETYPE[layout.Length];
        map.tileInfo = new TileInfo[layout.Length];
        List<int> turns = new List<int>();
        Vector3 at = Vector3.zero;
        Vector3 step = new Vector3(1, 0, 0);
        for (int i = 0; i < layout.Length; i++)
        {
            map.typeTile[i] = Types[layout[i]];
            map.tileInfo[i] = new TileInfo { isWidth = isWidth };
            Make("Tile" + i, map.transform).transform.localPosition = at;
            if (layout[i] == 'L' || layout[i] == 'R')
            {
                turns.Add(i);
                step = step.x > 0 ? new Vector3(0, 0, 1) : new Vector3(1, 0, 0);
            }
            if (i < layout.Length - 1)
            {
                at = at + step;
            }
        }
        map.turnTile = turns.ToArray();
        map.width = 2 * (int)at.x + 3;
        map.height = 2 * (int)at.z + 1;
        return map;
    }

    static readonly Dictionary<char, TILETYPE> Types = new Dictionary<char, TILETYPE>
    {
        { 'N', TILETYPE.NOTHING }, { 'L', TILETYPE.LEFT }, { 'R', TILETYPE.RIGHT },
        { 'S', TILETYPE.STAGE }, { 'O', TILETYPE.CIRCLE }, { 'C', TILETYPE.COMING },
    };
}
