// Stand-in for the Android Native plug-in: Google Play games sign-in, leaderboards and achievements.
// Sign-in always fails (no Play services here); submitted scores are kept per leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GooglePlayConnectionCode { Success, ServiceMissing }

public class GooglePlayConnectionResult
{
    public GooglePlayConnectionCode code;
    public bool IsSuccess => code == GooglePlayConnectionCode.Success;
}

public class GooglePlayConnection
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public static GooglePlayConnection Instance { get; } = new GooglePlayConnection();

    public static void Reset()
    {
        ActionConnectionResultReceived = null;
    }

    public void Connect()
    {
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { code = GooglePlayConnectionCode.ServiceMissing });
    }
}

public class GooglePlayResult
{
    public bool IsSucceeded;
}

public class GooglePlayManager
{
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;

    public static GooglePlayManager Instance { get; private set; } = new GooglePlayManager();

    // Last score submitted, by leaderboard id.
    public readonly Dictionary<string, long> SubmittedScores = new Dictionary<string, long>();

    public static void Reset()
    {
        Instance = new GooglePlayManager();
        ActionLeaderboardsLoaded = null;
    }

    public void ShowLeaderBoardsUI()
    {
        // This only logs a line, whereas the plug-in opens the Google Play Games leaderboards
        // screen.
        Debug.Log("GooglePlay: leaderboards UI");
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("GooglePlay: achievements UI");
    }

    public void UnlockAchievementById(string id)
    {
        Debug.Log("GooglePlay: unlock achievement " + id);
    }

    public void LoadLeaderBoards()
    {
        // This reports failure at once, inside the same call, whereas the plug-in requests the
        // boards from Google Play and raises the event when they arrive.
        ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult { IsSucceeded = false });
    }

    public void SubmitScoreById(string leaderboardId, long score)
    {
        SubmittedScores[leaderboardId] = score;
    }
}

public class GPAchievement
{
    public string Id;
}

public class AndroidNativeSettings
{
    public static AndroidNativeSettings Instance { get; private set; } = new AndroidNativeSettings();

    public readonly List<GPAchievement> Achievements = new List<GPAchievement>();

    public static void Reset()
    {
        Instance = new AndroidNativeSettings();
    }
}
