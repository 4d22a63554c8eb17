// Stand-in for the Google Play services plug-in (sign-in, leaderboards, achievements): a service
// that can't be had here. It prints each call, keeps submitted scores in memory, and answers
// connection and loading with success.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}

public class GooglePlayResult
{
    public bool IsSucceeded;
    public string Message;

    public GooglePlayResult(bool isSucceeded, string message)
    {
        IsSucceeded = isSucceeded;
        Message = message;
    }
}

public class GooglePlayConnectionResult
{
    public int code;

    public bool IsSuccess { get { return code == 0; } }
}

public class GPLeaderBoard
{
    public string Id;
    public long Score;
}

public class GP_LeaderboardResult : GooglePlayResult
{
    public GPLeaderBoard Leaderboard;

    public GP_LeaderboardResult(GPLeaderBoard leaderboard, string message) : base(true, message)
    {
        Leaderboard = leaderboard;
    }

    public override string ToString()
    {
        return Leaderboard.Id;
    }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public void Connect()
    {
        Debug.Log("[Google Play] connected");
        if (ActionConnectionResultReceived != null)
        {
            ActionConnectionResultReceived(new GooglePlayConnectionResult());
        }
    }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;
    public static event Action<GP_LeaderboardResult> ActionScoreSubmited;

    readonly Dictionary<string, GPLeaderBoard> boards = new Dictionary<string, GPLeaderBoard>();

    public void LoadLeaderBoards()
    {
        Debug.Log("[Google Play] leaderboards loaded");
        if (ActionLeaderboardsLoaded != null)
        {
            ActionLeaderboardsLoaded(new GooglePlayResult(true, "loaded"));
        }
    }

    public void LoadAchievements()
    {
        Debug.Log("[Google Play] achievements loaded");
    }

    public GPLeaderBoard GetLeaderBoard(string leaderboardId)
    {
        GPLeaderBoard board;
        return boards.TryGetValue(leaderboardId, out board) ? board : null;
    }

    public void SubmitScoreById(string leaderboardId, long score)
    {
        GPLeaderBoard board = GetLeaderBoard(leaderboardId) ?? new GPLeaderBoard { Id = leaderboardId };
        boards[leaderboardId] = board;
        board.Score = Math.Max(board.Score, score);
        Debug.Log("[Google Play] score " + score + " submitted to " + leaderboardId);
        if (ActionScoreSubmited != null)
        {
            ActionScoreSubmited(new GP_LeaderboardResult(board, "submitted " + score));
        }
    }

    public void ShowLeaderBoardsUI()
    {
        Debug.Log("[Google Play] leaderboard UI shown");
    }

    public void UnlockAchievementById(string achievementId)
    {
        Debug.Log("[Google Play] achievement " + achievementId + " unlocked");
    }
}

public static class AndroidMessage
{
    public static void Create(string title, string message)
    {
        Debug.Log("[Google Play] message: " + title + message);
    }
}

namespace GooglePlayGames
{
    // The tutorial names this namespace; none of its members is called.
    internal static class NamespaceOnly { }
}

namespace GooglePlayGames.BasicApi
{
    internal static class NamespaceOnly { }
}
