/*
 * Checks how the one shared DataManager instance treats stored prefs at startup. Each test resets
 * the engine host with its own prefs file and then calls Init, so every test starts from known
 * values. Without an IsFirst entry, Init wipes the stored tree book, best score and mute flag.
 * With IsFirst, it loads them, and DataInit clears the book afterwards.
 */
using UnityEngine;
using Xunit;

public class DataManagerTests
{
    static DataManager Data { get { return DataManager.getInstance; } }

    [Fact]
    public void FirstLaunchResetsTheStoredBookBestScoreAndMute()
    {
        EngineHost.Reset(Play.NewPrefsFile("TREE3=1", "BestScore=70", "IsMute=1"));
        Data.Init();

        Assert.Equal(0, Data.isNotFirst);
        Assert.Equal(0, PlayerPrefs.GetInt("TREE3"));
        // treeBook is zero-based, so the TREE3 key lands at index 2.
        Assert.Equal(0, Data.treeBook[2]);
        Assert.Equal(0, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(0, Data.bestScore);
        Assert.Equal(0, PlayerPrefs.GetInt("IsMute"));
        Assert.False(Data.isMute);
    }

    [Fact]
    public void LaterLaunchLoadsTheStoredBookBestScoreAndMute()
    {
        EngineHost.Reset(Play.NewPrefsFile("IsFirst=1", "TREE1=1", "TREE20=1", "BestScore=70", "IsMute=1"));
        Data.Init();

        // TREE1 maps to index 0 and TREE20 to index 19, while TREE2 was never stored, so index 1
        // stays 0.
        Assert.Equal(1, Data.treeBook[0]);
        Assert.Equal(1, Data.treeBook[19]);
        Assert.Equal(0, Data.treeBook[1]);
        Assert.Equal(70, Data.bestScore);
        Assert.True(Data.isMute);
    }

    [Fact]
    public void DataInitClearsTheStoredBook()
    {
        EngineHost.Reset(Play.NewPrefsFile("IsFirst=1", "TREE20=1"));
        Data.Init();

        Data.DataInit();
        Assert.Equal(0, PlayerPrefs.GetInt("TREE20"));
    }
}
