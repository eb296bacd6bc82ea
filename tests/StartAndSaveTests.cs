/*
 * PlayTest gives playing tests helpers to see what is shown, read the saved files and capture
 * console output. StartAndSaveTests uses them to check the first launch, a save written in one
 * boot and read in the next, and a progress file without its marker.
 */
using System;
using System.IO;
using System.Text;
using DarkTonic.MasterAudio;
using Heyzap;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>Helpers for the tests that play the game: what is shown, what is saved, what is printed.</summary>
public abstract class PlayTest : GameTest
{
    protected static bool Shown(string name) { return Host.Find(name) != null; }

    protected static void Escape() { Host.Escape(); }

    protected string SavedFile(string name) { return File.ReadAllText(Path.Combine(SaveDir, name)); }

    /// <summary>Progress.json decoded: Base64 of the JSON, then 'A'.</summary>
    protected Progress Saved()
    {
        string s = SavedFile("Progress.json");
        Assert.EndsWith("A", s);
        // The marker is checked before it is stripped, so a file missing it fails on the assertion
        // instead of in decoding.
        return JsonConvert.DeserializeObject<Progress>(Encoding.UTF8.GetString(Convert.FromBase64String(s.Substring(0, s.Length - 1))));
    }

    /// <summary>What the game prints while the action runs (links opened, for instance).</summary>
    protected static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        // The finally restores the old writer even when the action throws, so later output is not
        // captured.
        try { action(); } finally { Console.SetOut(old); }
        return w.ToString();
    }
}

public class StartAndSaveTests : PlayTest
{
    [Fact]
    public void LaunchLoadsChooseStageWritesTheSavesAndStartsTheServices()
    {
        int billing = 0, googlePlay = 0;
        // The counters confirm that each service reports its setup exactly once during launch.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += r => billing++;
        GooglePlayConnection.ActionConnectionResultReceived += r => googlePlay++;
        Assert.Equal("Loading", Engine.ActiveScene);
        Wait(1);
        Assert.Equal("ChooseStage", Engine.ActiveScene);
        Assert.Equal((0, 0), (Saved().coins, Saved().gems)); // a new player starts with no coins or gems
        Assert.Equal(0.5f, MasterAudio.MasterVolumeLevel);
        Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(1, billing);
        Assert.Equal(1, googlePlay);
        // Ads are not ready right after the scene loads, only after the further 1.1 seconds.
        Assert.False(HZInterstitialAd.IsAvailable() || HZIncentivizedAd.IsAvailable());
        Wait(1.1f);
        Assert.True(HZInterstitialAd.IsAvailable() && HZIncentivizedAd.IsAvailable());
        Assert.True(SPFacebook.Instance.IsInited);
    }

    [Fact]
    public void ProgressAndCarsSavedInOneRunAreReadBackInTheNext()
    {
        Wait(1);
        Data.Progress.gems = 25;
        Data.Progress.xp = 50;
        Data.Progress.energyLevel = 4;
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now;
        CoinsManager.Instance.Coins = 10000;
        Click("BtnUnlock");
        Click("BtnPlay");
        Wait(0.5f);
        Click("BtnUpgradeAcceleration");
        Click("BtnBuyCar");
        Assert.True(Data.Cars[1].IsUnlocked);
        // Cars.dat carries its own trailing marker, B.
        Assert.EndsWith("B", SavedFile("Cars.dat"));

        // Booting again on the same SaveDir starts from the files just written. Coins of 10000
        // down to 4700 and gems of 25 down to 5 must survive it.
        Host.Boot(SaveDir);
        Wait(1);
        Assert.Equal("4700", Text("TxtCoins"));
        Assert.Equal("5", Text("TxtGems"));
        Assert.Equal("50/100", Text("TxtXP"));
        Assert.Equal("4", Text("TxtEnergy"));
        Assert.Equal("City", Text("TxtStageTitle#2"));
        Assert.Equal(1, Data.Cars[0].Acceleration.CurrentLevelIndex);
        Assert.True(Data.Cars[1].IsUnlocked);
        Assert.False(Data.Cars[2].IsUnlocked);
    }

    [Fact]
    public void AnUnmarkedProgressFileIsReplacedByDefaults()
    {
        Wait(1);
        // Valid Base64 JSON without the trailing 'A' is rejected: coins 5 is ignored, coins show 0
        // and the rewritten save holds 0 gems.
        File.WriteAllText(Path.Combine(SaveDir, "Progress.json"), Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"coins\":5}")));
        Host.Boot(SaveDir);
        Wait(1);
        Assert.Equal("0", Text("TxtCoins"));
        Assert.Equal(0, Saved().gems);
    }
}
