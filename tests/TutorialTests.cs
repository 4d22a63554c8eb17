/*
 * Plays the tutorial scene by reading which hint arrow is shown at each stop and pressing the
 * matching key. Each stop freezes time (timeScale 0) and raises tutorialStopNum. It may also show
 * a text that must match the tutorial text list in order. Going out, keys go through
 * ChangeKeyState; once the state is COMING, presses go through ComingPlayerMove or
 * ComingPlayerDirection. A second test checks that the three hint hands keep moving between fixed
 * ends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static GameManager_tutorial Tutorial { get { return EngineHost.Find<GameManager_tutorial>(); } }

    static string Arrow()
    {
        // Left is checked before right and middle, so if several hands show, the first one found
        // wins. "?" means none shows.
        return GameObject.Find("TutorialLeft") != null ? "L" : GameObject.Find("TutorialRight") != null ? "R" : GameObject.Find("TutorialMiddle") != null ? "M" : "?";
    }

    static string Press(string arrow)
    {
        // Going out, the arrow letter becomes a key name.
        if (GameManager_tutorial.nowGameState != GAMESTATE.COMING)
        {
            return "call GameManager_tutorial.ChangeKeyState " + (arrow == "L" ? "LEFT" : arrow == "R" ? "RIGHT" : "MIDDLE");
        }
        // On the way home, M walks on, while L and R pick the direction as false or true.
        return arrow == "M" ? "call GameManager_tutorial.ComingPlayerMove" : "call GameManager_tutorial.ComingPlayerDirection " + (arrow == "R" ? "true" : "false");
    }

    [Fact]
    public void EachStopShowsItsTextAndArrowAndOnlyItsKeyGoesOnToTheClear()
    {
        Play.Launch(2, Play.NewPrefsFile("IsFirst=1"));
        StringBuilder arrows = new StringBuilder();
        List<int> texts = new List<int>();
        int stops = 0;
        // The loop is capped at two minutes of frames in case the clear never comes.
        for (int frame = 0; frame < 60 * 120 && GameManager_tutorial.nowGameState != GAMESTATE.GAMECLEAR; frame++)
        {
            Play.Run("wait 0.0166667");
            // Acts only once per stop, when time is frozen and the stop number has changed.
            if (Time.timeScale != 0 || Tutorial.tutorialStopNum == stops)
            {
                continue;
            }
            stops = Tutorial.tutorialStopNum;
            string arrow = Arrow();
            arrows.Append(arrow);
            if (GameObject.Find("TutorialPanel") != null)
            {
                // tutorialTextIndex has already moved past the text on screen, hence the −1.
                texts.Add(Tutorial.tutorialTextIndex - 1);
                Assert.Equal(DataManager.getInstance.lang_Tutorial[3, texts.Last()], Tutorial.tutorialText.text);
                // A text that names a button comes with the arrow at that button.
                Match named = Regex.Match(Tutorial.tutorialText.text, "(left|right|middle) button|button on the (left|right)");
                // Whichever group matched gives the button word, and its first letter in upper
                // case must equal the arrow shown.
                Assert.True(!named.Success || arrow == (named.Groups[1].Value + named.Groups[2].Value).Substring(0, 1).ToUpper(), Tutorial.tutorialText.text);
            }

            // A wrong key at the first stop out and the first stop home: nothing moves on.
            if (stops == 1 || stops == 12)
            {
                // Stop 1 is outward and stop 12 is homeward, so each gets keys that differ from
                // its arrow.
                Play.Run(Press(stops == 1 ? "L" : "M"), Press("R"), "wait 1");
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(stops, Tutorial.tutorialStopNum);
                Assert.Equal(0, Tutorial.comingExpressNum);
            }
            Play.Run(Press(arrow));
            // The right key either restarts time or leads straight into the next stop.
            Assert.True(Time.timeScale == 1 || Tutorial.tutorialStopNum == stops + 1);
        }

        // There are 11 stops going out and 23 on the way home, and texts 0 to 27 appear in order.
        Assert.Equal("MMMLMMMRMMM" + "LLLMLLMLRMRMRMRLMLRMRLM", arrows.ToString());
        Assert.Equal(Enumerable.Range(0, 28), texts);
        Assert.Equal(GAMESTATE.GAMECLEAR, GameManager_tutorial.nowGameState);
        Assert.Equal(0, Tutorial.nowTileIndex);
        Assert.True(Play.Saw("shown ClearBonus"));
        // Only one Miss sound plays over the whole tutorial, though wrong keys were pressed at two
        // stops.
        Assert.Equal(1, Play.Lines.Count(line => line.Contains("sound Miss")));
    }

    [Fact]
    public void HintHandsLoopTheirNudgeForever()
    {
        Play.Launch(2, Play.NewPrefsFile("IsFirst=1"));
        Play.Run("wait 0.1");
        Transform right = Tutorial.tutorialRight.transform;
        Transform left = Tutorial.tutorialLeft.transform;
        Transform middle = Tutorial.tutorialMiddle.transform;
        Tutorial.tutorialRight.SetActive(true);
        Tutorial.tutorialLeft.SetActive(true);
        Tutorial.tutorialMiddle.SetActive(true);
        Play.Run("wait 0.3");
        // After 0.3 seconds each active hand sits at one end of its path: right at x −64.8, left
        // at 64.8, and middle at (−64.8, 43.2).
        Assert.Equal(-64.8f, right.position.x, 3);
        Assert.Equal(64.8f, left.position.x, 3);
        Assert.Equal(-64.8f, middle.position.x, 3);
        Assert.Equal(43.2f, middle.position.y, 3);
        // Three seconds of frames: each hand keeps going between its two ends, never past them.
        List<float> xs = new List<float>();
        for (int frame = 0; frame < 180; frame++)
        {
            Play.Run("wait 0.0166667");
            xs.Add(right.position.x);
            Assert.InRange(right.position.x, -64.81f, 0.01f);
            Assert.InRange(left.position.x, -0.01f, 64.81f);
            // The middle hand moves along the line y = −2x/3, for example x −64.8 gives y 43.2.
            Assert.Equal(-middle.position.x * 2 / 3, middle.position.y, 2);
        }
        // Counts changes in the right hand's direction, and at least five turns in three seconds
        // show the nudge keeps repeating.
        int turns = Enumerable.Range(1, xs.Count - 2).Count(i => (xs[i] - xs[i - 1]) * (xs[i + 1] - xs[i]) < 0);
        Assert.True(turns >= 5);
    }
}
