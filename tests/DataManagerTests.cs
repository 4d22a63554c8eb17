using System;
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

        Assert.Equal(1, Data.treeBook[0]);
        Assert.Equal(1, Data.treeBook[19]);
        Assert.Equal(0, Data.treeBook[1]);
        Assert.Equal(70, Data.bestScore);
        Assert.True(Data.isMute);
    }

    [Fact]
    public void SettingsAreStoredAndMirrored()
    {
        EngineHost.Reset(null);
        Data.Init();

        Assert.True(Data.SetMute());
        Assert.Equal(1, PlayerPrefs.GetInt("IsMute"));
        Assert.False(Data.SetMute());
        Assert.Equal(0, PlayerPrefs.GetInt("IsMute"));

        Data.UpdateBestScore(123);
        Assert.Equal(123, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(123, Data.bestScore);

        Data.UpdateTreeBook(20);
        Assert.Equal(1, PlayerPrefs.GetInt("TREE20"));
        Assert.Equal(1, Data.treeBook[19]);

        Data.DataInit();
        Assert.Equal(0, PlayerPrefs.GetInt("TREE20"));

        Data.ShowOpening();
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirst"));
        Assert.True(Data.isShowOpening);
    }

    [Theory]
    [InlineData("ko_KR.UTF-8", Language.KOREA)]
    [InlineData("ja_JP.UTF-8", Language.JAPAN)]
    [InlineData("zh_CN.UTF-8", Language.CHINA)]
    [InlineData("fr_FR.UTF-8", Language.ENGLISH)]
    public void LanguageFollowsTheDevice(string lang, Language expected)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        try
        {
            Data.Init();
            Assert.Equal(expected, Data.language);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        }
    }
}
