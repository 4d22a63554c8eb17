/*
 * Plays the game scene end to end through the Play helper. Each run launches scene 1 with
 * IsFirst=1, drives time and key presses as commands, and reads the outcome from the found
 * GameManager, the static GameManager.nowGameState and the output lines. A run goes forward tile
 * by tile until a speed limit or a Coming tile sends it home. On the way home, tiles are raised
 * and trees harvested back to the start tile. Counts of logged sound lines serve as event counts,
 * because Play.Lines holds everything the engine host prints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The first map, from the scene builder: NNNNLNNSNNRNN (N sand, L and R arrows, S an oasis).
public class GameRunTests
{
    /// <summary>
    /// Looked up on each use, so after a scene load it gives the new scene's GameManager.
    /// </summary>
    static GameManager Game { get { return Play.Game; } }

    /// <summary>
    /// Counts lines that contain the text, not occurrences, so a line holding it twice counts once.
    /// </summary>
    static int Count(string text)
    {
        return Play.Lines.Count(line => line.Contains(text));
    }

    /// <summary>
    /// IsFirst=1 makes DataManager load the stored prefs instead of wiping them, and it skips the
    /// opening.
    /// </summary>
    static void Start()
    {
        Play.Launch(1, Play.NewPrefsFile("IsFirst=1"));
    }

    /// <summary>Plants every sand tile up to tile 9, then declines the ad: the run turns home there.</summary>
    static void TurnHomeOnFirstMap()
    {
        Start();
        // Seven Seeding sounds mean every sand tile from 1 to 9 is planted: 1, 2, 3, 5, 6, 8 and
        // 9. The arrow on 4 and the oasis on 7 are skipped, and tile 0 plants nothing.
        while (Count("sound Seeding") < 7)
        {
            Play.Forward(0.1f, Play.RightKey);
        }
        // Setting the speed to 1.8 brings up the ad popup at once, as the ad test shows, so
        // declining it turns the run home on tile 9.
        Game.animationSpeed = 1.8f;
        Play.Run("wait 0.05", "call UIManager.AdsXKeyDown", "wait 0.05");
        Assert.Equal(GAMESTATE.COMING, GameManager.nowGameState);
    }

    [Fact]
    public void ForwardRunHopsOnTheBeatScoresTheLevelAndChainsMaps()
    {
        Start();
        // Before the first hop the score is 0, and one map is already chained after the first.
        Play.Run("wait 1.9");
        Assert.Equal(0, Game.score);
        Assert.Equal(2, Game.mapList.Count);

        Play.Forward(4, Play.RightKey);
        // Characters 1 to 7 of each output line hold its time stamp, parsed with the invariant
        // culture so the decimal point reads the same in any locale.
        double[] hops = Play.Lines.Where(line => line.Contains("sound Jumping"))
            .Select(line => double.Parse(line.Substring(1, 7), System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        // The gap between two hops must fall between about 0.504 and 0.527 seconds. That is a 0.66
        // to 0.68 second interval divided by a speed close to the starting 1.3, for example 0.67 /
        // 1.3 ≈ 0.515.
        Assert.InRange(hops[2] - hops[1], 0.66 / 1.31, 0.68 / 1.29);
        // On the first level each hop scores exactly one point.
        Assert.Equal(Count("sound Jumping"), Game.score);
        Assert.Equal(3, Game.mapList.Count);

        while (Game.nowMap.stageNum < 2)
        {
            Play.Forward(0.5f, Play.RightKey);
        }
        // Steps to the next tile boundary first, so the score taken below covers exactly one tile
        // move.
        int cursor = Game.nowTileIndexWhenControl;
        while (Game.nowTileIndexWhenControl == cursor)
        {
            Play.Forward(0.02f, Play.RightKey);
        }
        int before = Game.score;
        cursor = Game.nowTileIndexWhenControl;
        while (Game.nowTileIndexWhenControl == cursor)
        {
            Play.Forward(0.02f, Play.RightKey);
        }
        Assert.Equal(2, Game.nowLevel);
        // On level 2 a single tile move scores 2 points.
        Assert.Equal(before + 2, Game.score);
        Assert.True(Game.mapList.Count > 5);
    }

    [Fact]
    public void TapsPlantOnSandTurnOnArrowsAndMissesShakeAndSpeedUp()
    {
        Start();
        // Tile 1 is sand, so MIDDLE plants it and plays one Seeding sound.
        Play.UntilCursor(0, 1);
        Play.Run("call GameManager.ChangeKeyState MIDDLE");
        Assert.Equal(1, Count("sound Seeding"));

        Play.UntilCursor(0, 2);
        float pace = Game.animationSpeed;
        Vector3 camera = Game.mainCamera.mainCamera.transform.localPosition;
        // LEFT on sand is a miss: it raises the speed by about 0.075 and shakes the camera away
        // from where it stood.
        Play.Run("call GameManager.ChangeKeyState LEFT", "wait 0.1");
        Assert.Equal(1, Count("sound Miss"));
        Assert.InRange(Game.animationSpeed - pace, 0.07f, 0.08f);
        Assert.NotEqual(camera, Game.mainCamera.mainCamera.transform.localPosition);

        Play.UntilCursor(0, 3);
        // The first MIDDLE plants tile 3, and a second press on the same tile counts as a miss.
        Play.Run("call GameManager.ChangeKeyState MIDDLE", "call GameManager.ChangeKeyState MIDDLE");
        Assert.Equal(2, Count("sound Miss"));

        Play.UntilCursor(0, 4);
        // Tile 4 is a left arrow left unpressed, so moving on to tile 5 counts a miss. By then the
        // seed planted on tile 1 has grown into a tree.
        Play.UntilCursor(0, 5);
        Assert.Equal(3, Count("sound Miss"));
        Assert.Equal(TILETYPE.TREE, Game.mapList[0].typeTile[1]);

        Play.UntilCursor(0, 10);
        // The right key on the right arrow at tile 10 adds no miss.
        Play.Run("call GameManager.ChangeKeyState RIGHT");
        Play.UntilCursor(0, 11);
        Assert.Equal(3, Count("sound Miss"));
    }

    [Fact]
    public void FirstMapStartTileSparesAnyKey()
    {
        Start();
        // Both keys pressed on tile 0 neither move the cursor nor count a miss.
        Play.Run("wait 2.2", "call GameManager.ChangeKeyState LEFT", "call GameManager.ChangeKeyState RIGHT", "wait 0.3");
        Assert.Equal(0, Game.nowTileIndexWhenControl);
        Assert.Equal(0, Count("sound Miss"));
    }

    [Fact]
    public void OasisDrinksSlowTheRunAndTheFifthStartsAFeverThatPlantsUntilItDrains()
    {
        Start();
        Play.UntilCursor(0, 7);
        // Starting from 1.35, a drink at the oasis on tile 7 brings the speed back to 1.3 and
        // fills one unit of water.
        Game.animationSpeed = 1.35f;
        Play.Run("call GameManager.ChangeKeyState MIDDLE");
        Assert.Equal(1.3f, Game.animationSpeed);
        Assert.Equal(1f, Game.waterCount);
        Assert.Equal(1, Count("sound Oasis"));

        Play.Forward(5, Play.RightKey);
        // With four drinks already counted and the speed raised, the run goes on with no keys
        // until the cursor sits on a STAGE tile.
        Game.waterCount = 4;
        Game.animationSpeed = 1.55f;
        while (Game.mapList[Game.nowMapIndexWhenControl].typeTile[Game.nowTileIndexWhenControl] != TILETYPE.STAGE)
        {
            Play.Forward(0.1f, type => null);
        }
        // The fifth drink starts a fever and resets the speed to 1.3.
        Play.Run("wait 0.1", "call GameManager.ChangeKeyState MIDDLE");
        Assert.Equal(GAMESTATE.FEVER, GameManager.nowGameState);
        Assert.Equal(1.3f, Game.animationSpeed);
        Assert.Equal(1, Count("sound Fever"));

        int seeds = Count("sound Seeding");
        Play.Run("wait 0.6");
        // During the fever the scarecrow is scaled to 0.8, and at least three seeds are planted in
        // 0.6 seconds without any key press.
        Assert.Equal(0.8f, Game.scarecrow.transform.localScale.x);
        Assert.True(Count("sound Seeding") >= seeds + 3);

        Play.Run("wait 2");
        // About two seconds later the fever has drained: the run is back to GOING and the
        // scarecrow is at its normal 0.4 scale.
        Assert.Equal(GAMESTATE.GOING, GameManager.nowGameState);
        Assert.Equal(0.4f, Game.scarecrow.transform.localScale.x);
    }

    [Fact]
    public void AdYesRevivesTheRunInAFullFeverAndTheNextLimitTurnsItHome()
    {
        Start();
        Play.Run("wait 3");
        Game.animationSpeed = 1.8f;
        Play.Run("wait 0.05");
        // At the 1.8 limit, time stops (timeScale 0) while the revive popup waits for an answer.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Saw("AdsText: Revive by ad?"));
        Assert.NotNull(GameObject.Find("AdsPopUp"));

        int hops = Count("sound Jumping");
        // Accepting shows a rewarded ad, restarts time and continues in a fever that keeps
        // hopping.
        Play.Run("call UIManager.AdsOKeyDown", "wait 0.5");
        Assert.Null(GameObject.Find("AdsPopUp"));
        Assert.True(Play.Saw("rewarded ad"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GAMESTATE.FEVER, GameManager.nowGameState);
        Assert.True(Count("sound Jumping") > hops + 2);

        Play.Run("wait 2");
        Game.animationSpeed = 1.8f;
        Play.Run("wait 0.05");
        // The revive is offered once: the next time the limit is reached, the run goes straight
        // home with time still running.
        Assert.Equal(GAMESTATE.COMING, GameManager.nowGameState);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AdNoOrATapOnAComingTileTurnsTheRunHome()
    {
        Start();
        // Tile 5 is turned into a Coming tile before the cursor reaches it.
        Game.mapList[0].typeTile[5] = TILETYPE.COMING;
        Play.UntilCursor(0, 5);
        // A tap on a Coming tile sets the speed to the 1.8 limit and raises the ad popup.
        Play.Run("call GameManager.ChangeKeyState MIDDLE");
        Assert.Equal(1.8f, Game.animationSpeed);
        Assert.NotNull(GameObject.Find("AdsPopUp"));

        // Declining removes the speed bar and lowers the camera to y −0.4, and no ad is shown.
        Play.Run("call UIManager.AdsXKeyDown", "wait 1.2");
        Assert.Equal(GAMESTATE.COMING, GameManager.nowGameState);
        Assert.Null(GameObject.Find("SpeedBar"));
        Assert.Equal(-0.4f, Game.mainCamera.mainCamera.transform.localPosition.y);
        Assert.Equal(0, Count("rewarded ad"));
    }

    [Fact]
    public void WayHomeRaisesTilesByTheRightKeyAndHarvestsTreesWithCombo()
    {
        TurnHomeOnFirstMap();
        Play.Run("wait 2");
        // Back on tile 9, the planted tree there is already harvested (AFTERTREE).
        Assert.Equal(9, Game.nowTileIndex);
        Assert.Equal(TILETYPE.AFTERTREE, Game.nowMap.typeTile[9]);
        int score = Game.score;

        // A wrong key raises nothing, so no tile is queued to walk over.
        Play.Raise(false);
        Assert.Equal(0, Game.comingExpressNum);
        Play.Raise();
        Play.Run("wait 1");
        Assert.True(Game.nowMap.tile[8].position.y > 0);

        // The tree on 8, then the oasis on 7 and the trees on 6 and 5 in one go: 5 + 3 x 2, ...
        Play.Run("call GameManager.ComingPlayerMove");
        Play.Settle();
        Assert.Equal(5, Game.nowTileIndex);
        // The four steps add 11, 14, 17 and 20, together 62 on top of the score at tile 9, and the
        // combo ends at 5.
        Assert.Equal(score + 11 + 14 + 17 + 20, Game.score);
        Assert.Equal(5, Game.comboNum);
        // A raised tile is lowered again once the scarecrow has passed it.
        Assert.Equal(0f, Game.nowMap.tile[8].position.y);

        Play.Raise();
        Play.Run("call GameManager.ComingPlayerMove");
        Play.Settle();
        Assert.Equal(4, Game.nowTileIndex);
        Assert.Equal(0, Game.comboNum);
        // Landing on tile 4, the left arrow, resets the combo to 0 and plays a miss.
        Assert.Equal(1, Count("sound Miss"));
    }

    [Fact]
    public void ANewKindOfTreeIsStoredAndShown()
    {
        TurnHomeOnFirstMap();
        Play.Run("wait 2");
        // Single fails unless exactly one of the first four kinds was stored, so one new kind was
        // unlocked on this run.
        int kind = Enumerable.Range(1, 4).Single(n => PlayerPrefs.GetInt("TREE" + n) == 1);
        Assert.Equal(1, DataManager.getInstance.treeBook[kind - 1]);
        Assert.True(Play.Saw("NewTree: " + DataManager.getInstance.lang_Tree[3, kind - 1]));
        Assert.NotNull(GameObject.Find("NewTree"));
    }

    [Fact]
    public void ReachingTheStartTileClearsWithTheBonusAndANewBest()
    {
        TurnHomeOnFirstMap();
        Play.Run("wait 2");
        // The whole way from tile 9 at once, and a tap more on the start tile, where there is
        // nothing left to raise.
        for (int i = 0; i < 10; i++)
        {
            Play.Raise();
        }
        Assert.Equal(9, Game.comingExpressNum);
        Play.Run("call GameManager.ComingPlayerMove");
        Play.Settle();
        Play.Run("wait 0.1");
        Assert.Equal(GAMESTATE.GAMECLEAR, GameManager.nowGameState);
        Assert.Equal(0, Game.nowTileIndex);
        Assert.NotNull(GameObject.Find("ClearBonus"));
        // The score printed just before the bonus appears already ends with the final score, so
        // the bonus is counted before it is shown.
        int bonus = Play.Lines.FindIndex(line => line.Contains("shown ClearBonus"));
        Assert.EndsWith("Score: " + Game.score, Play.Lines[bonus - 1]);
        Assert.NotNull(GameObject.Find("NewRecord"));
        Assert.True(Play.Saw("ResultScore: " + Game.score));
        // The final score is kept as the new best and submitted to the board.
        Assert.Equal(Game.score, PlayerPrefs.GetInt("BestScore"));
        Assert.True(Play.Saw("score " + Game.score + " submitted"));
        Assert.True(Play.Saw("sound Finish"));

        int best = Game.score;
        // Going home reloads the title, which shows the new best. Starting again reloads scene 1
        // with a fresh forward run.
        Play.Run("call UIManager.HomeKeyDown", "wait 0.1");
        Assert.Equal(0, EngineHost.loadedScene);
        Assert.Equal("BEST " + best, EngineHost.Find<TitleManager>().bestScore.text);
        Play.Run("wait 0.5", "call TitleManager.StartGame", "wait 4");
        Assert.Equal(1, EngineHost.loadedScene);
        Assert.Equal(GAMESTATE.GOING, GameManager.nowGameState);
    }

    [Theory]
    [InlineData(999, null)]
    [InlineData(1000, "YOUR_ACHIEVEMENT_ID_1")]
    [InlineData(5000, "YOUR_ACHIEVEMENT_ID_2")]
    [InlineData(10000, "YOUR_ACHIEVEMENT_ID_3")]
    [InlineData(30000, "YOUR_ACHIEVEMENT_ID_4")]
    [InlineData(50000, "YOUR_ACHIEVEMENT_ID_5")]
    public void TheCollapseReachingThePlayerEndsTheRunWithTheHighestTierReached(int score, string achievement)
    {
        TurnHomeOnFirstMap();
        Play.Run("wait 2");
        // The score is set on the way home, and the collapse catches the scarecrow within six
        // seconds without it moving.
        Game.score = score;
        Play.Run("wait 6");
        Assert.Equal(GAMESTATE.GAMECLEAR, GameManager.nowGameState);
        Assert.Null(GameObject.Find("ClearBonus"));
        // With no clear bonus, the scarecrow has fallen below y −1.
        Assert.True(Game.scarecrow.transform.position.y < -1);
        Assert.True(Play.Saw("sound Finish"));
        Assert.NotNull(GameObject.Find("Result"));
        Assert.Equal(score, PlayerPrefs.GetInt("BestScore"));
        // Exactly one achievement unlocks, the highest tier the score meets. For example, 5000
        // unlocks only the second one, and 999 unlocks none.
        Assert.Equal(achievement == null ? 0 : 1, Count("unlocked"));
        Assert.True(achievement == null || Play.Saw(achievement + " unlocked"));
    }

    [Fact]
    public void CameraFocusesAndReturnsShakingOrGoingHome()
    {
        Start();
        Play.Run("wait 0.1");
        Transform camera = Game.mainCamera.mainCamera.transform;
        Vector3 start = camera.position;
        // FocusOn moves the camera to the point and sets an orthographic size of 2 within 2.1
        // seconds.
        Play.Run("call CameraManager.FocusOn 1,2,3 0,0,0 2", "wait 2.1");
        Assert.Equal(new Vector3(1, 2, 3), camera.position);
        Assert.Equal(2f, Game.mainCamera.mainCameraScript.orthographicSize);

        // After KillEnermy, the camera returns to where it started, at size 5.
        Play.Run("call GameManager.KillEnermy", "wait 2.5");
        Assert.Equal(start, camera.position);
        Assert.Equal(5f, Game.mainCamera.mainCameraScript.orthographicSize);

        Play.Run("call CameraManager.CloseUpCamera 3 0.2", "wait 0.3");
        // CloseUpCamera reaches about size 3 within 0.3 seconds and settles at 4 two seconds
        // later.
        Assert.Equal(3f, Game.mainCamera.mainCameraScript.orthographicSize, 1);
        Play.Run("wait 2");
        Assert.Equal(4f, Game.mainCamera.mainCameraScript.orthographicSize);

        // FailToKillEnermy after a focus loads the title scene.
        Play.Run("call CameraManager.FocusOn 1,2,3 0,0,0 2", "wait 2.1", "call GameManager.FailToKillEnermy", "wait 0.1");
        Assert.Equal(0, EngineHost.loadedScene);
    }

    [Fact]
    public void MapsArePickedByWeightWithinTheLevelOfTheirCount()
    {
        Start();
        // All weight goes to the second level-1 entry, so the next two maps both have 12 tiles.
        Game.mapLevel1Prob = new int[] { 0, 100 };
        Game.CreatMap();
        Game.CreatMap();
        Assert.Equal(4, Game.mapList.Count);
        Assert.Equal(12, Game.mapList[2].tileNum);
        Assert.Equal(12, Game.mapList[3].tileNum);

        Game.CreatMap();
        // The fifth map in the list belongs to stage 2.
        Assert.Equal(2, Game.mapList[4].stageNum);
        Vector3 offset = Game.mapList[4].transform.position - Game.mapList[3].transform.position;
        // Each map is placed half of the previous map's width minus one and half its height minus
        // one away. For example, a 5-by-3 map puts the next map at an offset of (2, 0, 1).
        Assert.Equal(new Vector3((Game.mapList[3].width - 1) * 0.5f, 0, (Game.mapList[3].height - 1) * 0.5f), offset);
    }
}
