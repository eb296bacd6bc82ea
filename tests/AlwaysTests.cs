/*
 * Play tests for behaviour that holds on every screen: energy recharge and freeze expiry,
 * notifications scheduled on pause, interstitial timing and Escape closing panels one at a time.
 * Rather than waiting out real time, each test moves a saved timestamp in Data.Progress into the
 * past, then lets Wait run the game so its update code picks up the change.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class AlwaysTests : PlayTest
{
    [Fact]
    public void EnergyComesBackOnePointPerRechargeTimeUpToTheMaximum()
    {
        // Energy is 2 and was last used 150 s ago, so one point comes back. The notification test
        // below points to a 100-second recharge, which leaves 50 s toward the next point, so the
        // timer stays shown.
        Data.Progress.energyLevel = 2;
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now.AddSeconds(-150);
        Wait(1);
        Assert.Equal("3", Text("TxtEnergy"));
        Assert.True(Shown("TxtEnergyTimer"));
        // 1000 s would bring ten points on top of 3, but the level stops at its maximum of 5. At
        // the maximum the timer hides and the capped value is saved.
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now.AddSeconds(-1000); // time passes
        Wait(0.1f);
        Assert.Equal("5", Text("TxtEnergy"));
        Assert.False(Shown("TxtEnergyTimer"));
        Assert.Equal(5, Saved().energyLevel);
    }

    [Fact]
    public void AFreezeEndsAfterTwelveHours()
    {
        Data.Progress.isEnergyFreezed = true;
        Data.Progress.dateWhenWasFreezed = DateTimeOffset.Now.AddHours(-11);
        Wait(1);
        Assert.True(Shown("IconEnergyFrozen"));
        Data.Progress.dateWhenWasFreezed = DateTimeOffset.Now.AddHours(-12).AddSeconds(-1); // time passes
        // Play is clicked after the twelve hours have passed, and the freeze is cleared and saved
        // within the next half second.
        Click("BtnPlay");
        Wait(0.5f);
        Assert.False(Shown("IconEnergyFrozen"));
        Assert.False(Saved().isEnergyFreezed);
    }

    [Fact]
    public void BackgroundSchedulesTheNotificationsAndComingBackCancelsThem()
    {
        Wait(1);
        // The list is read once and checked after each pause, so these assertions see the
        // manager's own collection change.
        var scheduled = AndroidNotificationManager.Instance.Scheduled;
        Engine.ApplicationPause(true);
        Assert.Equal(new[] { "Let's Race" }, scheduled.Select(n => n.Title));
        Engine.ApplicationPause(false);
        Assert.Empty(scheduled);
        // At full energy only the race reminder is scheduled. With 4 points and 40 s gone, a point
        // notification comes first, due in 58 to 60 s: the rest of a 100-second recharge.
        Data.Progress.energyLevel = 4;
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now.AddSeconds(-40);
        Engine.ApplicationPause(true);
        Assert.Equal(new[] { "New Energy Point", "Let's Race" }, scheduled.Select(n => n.Title));
        Assert.InRange(scheduled[0].Seconds, 58, 60);
        Engine.ApplicationPause(false);
        Assert.Empty(scheduled);
    }

    [Fact]
    public void AnInterstitialShowsThreeSecondsAfterStartThenOnASceneLoadOnceTheIntervalHasPassed()
    {
        int shown = 0;
        HeyZapManager.Instance.secondsToShowAds = 5;
        HeyZapManager.Instance.evtShowInterstitial += () => shown++;
        // Even with a 5-second interval, the first ad waits about 3 s from start: none at 2.8 s,
        // one by 3.2 s, and no more by 6.2 s.
        Wait(2.8f);
        Assert.Equal(0, shown);
        Wait(0.4f);
        Assert.Equal(1, shown);
        Wait(3);
        Assert.Equal(1, shown);
        // Loading CarsSelection 6.2 s in shows the second ad at once. Going back to ChooseStage
        // half a second later shows none.
        Click("BtnPlay");
        Assert.Equal(2, shown);
        Escape();
        Wait(0.5f);
        Assert.Equal("ChooseStage", Engine.ActiveScene);
        Assert.Equal(2, shown);
    }

    [Fact]
    public void NoInterstitialOnceAdsAreDisabled()
    {
        int shown = 0;
        HeyZapManager.Instance.secondsToShowAds = 1;
        HeyZapManager.Instance.evtShowInterstitial += () => shown++;
        // With ads disabled, neither the startup ad nor a scene-load ad shows, even with a
        // 1-second interval.
        Data.Progress.adsAreDisabled = true;
        Wait(4);
        Click("BtnPlay");
        Assert.Equal(0, shown);
    }

    [Fact]
    public void EscapeClosesTheTopOpenPanelFirst()
    {
        Wait(1);
        // The coins shop opens over the tutorial panel shown at start. Each Escape closes one
        // layer, and only the third opens the exit dialog.
        Click("BtnCoins");
        Escape();
        Wait(1);
        Assert.False(Shown("CoinsShopPanel"));
        Assert.True(Shown("TutorialPanel"));
        Escape();
        Assert.False(Shown("TutorialPanel"));
        Assert.Null(AndroidDialog.Current);
        Escape();
        Assert.Equal("Exit", AndroidDialog.Current.Title);
    }

    [Fact]
    public void EscapeClosesAnOpenShopInCarsSelectionBeforeLeaving()
    {
        Wait(1);
        Click("BtnPlay");
        Wait(0.5f);
        Click("BtnGems");
        Escape();
        Wait(1);
        Assert.False(Shown("GemsShopPanel"));
        Assert.Equal("CarsSelection", Engine.ActiveScene);
        Escape();
        Assert.Equal("ChooseStage", Engine.ActiveScene);
    }
}
