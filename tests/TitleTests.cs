/*
 * Runs the title scene and the opening through the Play helper. Each test launches with its own
 * prefs file, and some set a LANG value, then advance time and call title methods as commands.
 * Results are read from loaded scenes, found objects, the prefs file and logged lines. A logo runs
 * for about three seconds first. A device with no IsFirst entry then sees the opening in scene 3
 * before the title. Mute, the exit popup, the leaderboard, the store, the game start and the tree
 * book are all driven from the title.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    static TitleManager Title { get { return EngineHost.Find<TitleManager>(); } }

    [Fact]
    public void FirstLaunchPlaysTheLogoThenTheOpeningThenFadesInTheTitle()
    {
        // An empty prefs file stands for a device on its first launch.
        string prefs = Play.NewPrefsFile();
        Play.Launch(0, prefs);
        Play.Run("wait 2.9");
        Assert.Equal(0, EngineHost.loadedScene);
        // Between 2.9 and 3.2 seconds the logo ends and the opening loads, and IsFirst=1 is
        // already written to the file.
        Play.Run("wait 0.3");
        Assert.Equal(3, EngineHost.loadedScene);
        Assert.Contains("IsFirst=1", File.ReadAllLines(prefs));

        Play.Lines.Clear();
        // The opening lasts about 11.5 seconds and leads to the title with its music and a
        // fade-in. The logo does not play again.
        Play.Run("wait 11.5");
        Assert.Equal(0, EngineHost.loadedScene);
        Assert.True(Play.Saw("sound TitleBgm"));
        Assert.True(Play.Saw("Fade fades to 0.0"));
        Assert.False(Play.Saw("Logo fades to 1.0"));
    }

    [Fact]
    public void LaterLaunchPlaysTheLogoThenTheTitleWithItsMusic()
    {
        Play.Launch(0, Play.NewPrefsFile("IsFirst=1", "BestScore=321"));
        // The stored best shows as soon as the title loads, while the music waits for the logo to
        // end.
        Assert.Equal("BEST 321", Title.bestScore.text);
        Play.Run("wait 2.9");
        Assert.False(Play.Saw("sound TitleBgm"));
        Play.Run("wait 0.3");
        Assert.True(Play.Saw("sound TitleBgm"));
        Assert.Equal(0, EngineHost.loadedScene);
        Assert.False(Title.isLogoPlaying);
    }

    [Theory]
    [InlineData("ko_KR.UTF-8", "Title_KOR", "종료하시겠습니까?")]
    [InlineData("ja_JP.UTF-8", "Title_JAP", "終了しますか？")]
    [InlineData("zh_CN.UTF-8", "Title_CHN", "你确定要退出？")]
    [InlineData("de_DE.UTF-8", "Title_ENG", "Exit?")]
    public void TitleIsInTheDeviceLanguage(string lang, string shown, string exit)
    {
        // The language comes from LANG, and a language with no title of its own, such as German,
        // falls back to English.
        Play.Launch(0, Play.NewPrefsFile("IsFirst=1"), lang);
        Play.Run("wait 0.1");
        Assert.NotNull(GameObject.Find(shown));
        Assert.Single(new[] { "Title_KOR", "Title_JAP", "Title_CHN", "Title_ENG" }, name => GameObject.Find(name) != null);
        Assert.True(Play.Saw("ExitText: " + exit));
    }

    [Fact]
    public void MuteFlipsSwapsTheSpeakerSilencesEverySoundAndSurvivesARestart()
    {
        string prefs = Play.NewPrefsFile("IsFirst=1");
        Play.Launch(0, prefs);
        Play.Run("wait 3.5", "call TitleManager.Mute", "wait 0.1");
        SoundManager sounds = EngineHost.Find<SoundManager>();
        Assert.Equal("SpeakerOff", GameObject.Find("Speaker").GetComponent<Image>().sprite.name);
        // Muting sets every sound's volume to 0.
        Assert.Equal(0f, sounds.TitleBgm.volume);
        Assert.Equal(0f, sounds.Jumping.volume);

        Play.Run("call TitleManager.Mute", "wait 0.1");
        Assert.Equal("SpeakerOn", GameObject.Find("Speaker").GetComponent<Image>().sprite.name);
        // Unmuting gives each sound its own volume back: 1 for the title music and 0.5 for the
        // in-game music.
        Assert.Equal(1f, sounds.TitleBgm.volume);
        Assert.Equal(0.5f, sounds.InGameBgm.volume);

        // The third toggle mutes again, and the relaunch reads that state from the same prefs
        // file.
        Play.Run("call TitleManager.Mute");
        Play.Launch(0, prefs);
        Assert.True(DataManager.getInstance.isMute);
        Assert.Equal("SpeakerOff", GameObject.Find("Speaker").GetComponent<Image>().sprite.name);
        Play.Run("wait 3.5");
        Assert.False(Play.Saw("sound TitleBgm"));
    }

    [Fact]
    public void BackKeyOpensTheExitPopupWhoseButtonsCloseOrQuitButNotDuringTheLogo()
    {
        Play.Launch(0, Play.NewPrefsFile("IsFirst=1"));
        // One second in, the logo is still playing, so Escape opens no popup and the quit button
        // quits nothing.
        Play.Run("wait 1", "key Escape", "call TitleManager.ExitOKeyDown");
        Assert.Null(GameObject.Find("ExitPopUp"));
        Assert.False(EngineHost.quit);

        // Four seconds in, after the logo, Escape opens the popup. X closes it, and O then quits.
        Play.Run("wait 3", "key Escape");
        Assert.NotNull(GameObject.Find("ExitPopUp"));
        Play.Run("call TitleManager.ExitXKeyDown");
        Assert.Null(GameObject.Find("ExitPopUp"));
        Play.Run("call TitleManager.ExitOKeyDown");
        Assert.True(EngineHost.quit);
    }

    [Fact]
    public void LeaderboardGetsTheBestScoreAndEachResultIsLogged()
    {
        string prefs = Play.NewPrefsFile("IsFirst=1", "BestScore=77");
        Play.Launch(0, prefs);
        Play.Run("wait 3.5", "call TitleManager.ShowLeaderBoard");
        // The board receives the stored best score, not a score from this session.
        Assert.True(Play.Saw("score 77 submitted to YOUR_LEADERBOARD_ID"));
        Assert.True(Play.Saw("leaderboard UI shown"));
        // An earlier test may have made the board, and then the load submits too: each
        // submission logs its result once.
        Assert.Equal(Play.Lines.Count(line => line.Contains("submitted to")), Play.Lines.Count(line => line.Contains("Score Submit Result for leaderboard YOUR_LEADERBOARD_ID")));

        // The board now exists, so the next title submits the best score once it has loaded.
        Play.Launch(0, prefs);
        Assert.True(Play.Saw("Score Submit Result for leaderboard YOUR_LEADERBOARD_ID :submitted 77"));
    }

    [Fact]
    public void ShowMarketOpensTheStorePage()
    {
        Play.Launch(0, Play.NewPrefsFile("IsFirst=1"));
        Play.Run("call TitleManager.ShowMarket");
        // Only the start of the store address is checked.
        Assert.True(Play.Saw("open URL market://details?id="));
    }

    [Fact]
    public void StartGameJumpsFadesAndLoadsTheGame()
    {
        Play.Launch(0, Play.NewPrefsFile("IsFirst=1"));
        Play.Run("wait 4");
        SoundManager titleSounds = EngineHost.Find<SoundManager>();
        Assert.True(titleSounds.TitleBgm.isPlaying);
        // Half a second after starting, the title has played a jump, begun fading out and moved
        // the scarecrow, but it is still loaded.
        Play.Run("call TitleManager.StartGame", "wait 0.5");
        Assert.True(Play.Saw("sound Jumping"));
        Assert.True(Play.Saw("Fade fades to 1.0"));
        Assert.Equal(0, EngineHost.loadedScene);
        Assert.NotEqual(0f, Title.scarecrow.transform.position.z);
        // By one second, the game scene is loaded and the title music has stopped.
        Play.Run("wait 0.5");
        Assert.Equal(1, EngineHost.loadedScene);
        Assert.False(titleSounds.TitleBgm.isPlaying);
    }

    [Fact]
    public void TreeBookShowsUnlockedTreesAndNamesATappedTreeForASecond()
    {
        Play.Launch(0, Play.NewPrefsFile("IsFirst=1", "TREE3=1"), "ko_KR.UTF-8");
        Play.Run("wait 4", "call TreeBook.ActiveTreeBook", "wait 0.2");
        // With only TREE3 stored, the third tree's lock is hidden and the fourth still shows.
        Assert.Null(GameObject.Find("Tree3Lock"));
        Assert.NotNull(GameObject.Find("Tree4Lock"));
        Assert.NotNull(GameObject.Find("TreePanelImage"));
        Assert.Equal(1f, GameObject.Find("TreeBookObject").transform.localScale.x);

        TreeBook book = EngineHost.Find<TreeBook>();
        Play.Run("call TreeBook.TreeClick 20", "wait 0.6", "call TreeBook.TreeClick 5", "wait 0.6");
        // After the second tap, the name is shown in Korean, the launch language, and the text is
        // still visible.
        Assert.Equal("세 번째 사막의 별", book.text.text);
        Assert.True(book.isTextActive);
        Play.Run("wait 0.6");
        // About a second after the tap, the text hides and its height scale falls to 0.
        Assert.False(book.isTextActive);
        Assert.Equal(0f, book.textObject.transform.localScale.y);

        Play.Run("call TreeBook.UnActiveTreeBook", "wait 0.2");
        Assert.Null(GameObject.Find("TreePanelImage"));
        Assert.Equal(0f, GameObject.Find("TreeBookObject").transform.localScale.x);
    }

    [Fact]
    public void OpeningMarksItSeenPlaysItsSoundsFliesTheCrowsAndLoadsTheTitle()
    {
        // Launching the opening directly on a new device marks it seen within 0.1 seconds.
        Play.Launch(3, Play.NewPrefsFile());
        Play.Run("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirst"));
        Assert.True(Play.Saw("sound windSound"));
        Assert.False(Play.Saw("sound birdSound"));
        Play.Run("wait 3.5");
        // Wind sounds at once, and birds only after about 3.6 seconds.
        Assert.True(Play.Saw("sound birdSound"));
        Play.Run("wait 3");
        // By about 6.6 seconds, the crows have flown to x 15 and 18, and the opening is still
        // loaded.
        Assert.Equal(15f, GameObject.Find("Crow1").transform.position.x, 3);
        Assert.Equal(18f, GameObject.Find("Crow2").transform.position.x, 3);
        Assert.Equal(3, EngineHost.loadedScene);
        Play.Run("wait 4.5");
        Assert.Equal(0, EngineHost.loadedScene);
    }
}
