/*
 * Play tests for the ChooseStage scene, where the game starts. They cover the stage cards laid out
 * in a row, unlocking a stage by XP level or by gems, and the top bar of currencies, energy and
 * XP. They also cover the settings toggles, outside links and sign-ins, the free coins video, the
 * tutorial panel and the exit dialog. Each test sets Data.Progress before the first Wait lets the
 * scene load, then clicks buttons by name and checks labels, panels, Data and the saved progress.
 */
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class ChooseStageTests : PlayTest
{
    [Fact]
    public void StageCardsStandInARowShowingUnlockedAndLockedStages()
    {
        Data.Progress.xp = 100; // XP level 1: City (level 2) unlocks by itself
        Wait(1);
        // Three StageCard clones sit under StagesContent, ordered left to right by local x.
        Transform[] cards = Enumerable.Range(1, 3).Select(k => Host.Find("StageCard(Clone)#" + k).transform).ToArray();
        Assert.All(cards, c => Assert.Equal("StagesContent", c.parent.name));
        Assert.True(cards[0].localPosition.x < cards[1].localPosition.x && cards[1].localPosition.x < cards[2].localPosition.x);
        // The third stage is still locked, so its title reads ??? and its card shows an unlock
        // button instead of Play. It opens for 50 gems or at level 10.
        Assert.Equal(new[] { "Desert", "City", "???" }, Enumerable.Range(1, 3).Select(k => Text("TxtStageTitle#" + k)));
        Assert.Equal("Busy streets at night", Text("TxtStageDescription#2"));
        Assert.Equal("Coins x1.5", Text("TxtCoinsBonus#2"));
        Assert.True(Shown("BtnPlay#2") && !Shown("BtnPlay#3"));
        Assert.Equal("Unlock for 50 gems or reach level 10", Text("TxtUnlockInfo"));
        Assert.Equal("50", Text("TxtGemsToUnlock"));
        Assert.Equal("10", Text("TxtLevelToUnlock"));
        Assert.True(Shown("BtnUnlock") && !Shown("BtnUnlock#2"));
        // The unlock that comes from the XP level is written into Data.Progress, not only drawn on
        // the card.
        Assert.Contains(MapType.City, Data.Progress.unlockedMaps);
    }

    [Fact]
    public void PlayMakesTheStagesLocationCurrentAndOpensCarsSelection()
    {
        Data.Progress.xp = 100;
        Wait(1);
        // The second card's Play makes location index 1 current before it loads CarsSelection.
        Click("BtnPlay#2");
        Wait(0.5f);
        Assert.Equal("CarsSelection", Engine.ActiveScene);
        Assert.Equal(1, Data.CurrentLocationIndex);
        Assert.Equal("DOWNTOWN RUSH", Text("TxtLocationName"));
    }

    [Fact]
    public void EnoughGemsUnlockTheStageAndRedrawItsCard()
    {
        // There is no XP here, so City is locked, the first BtnUnlock found is City's, and the 50
        // gems can pay for it.
        Data.Progress.gems = 50;
        Wait(1);
        GameObject card = Host.Find("StageCard(Clone)#2");
        // SetActive(false) followed by SetActive(true) runs the card's OnDisable and OnEnable
        // again before the unlock click.
        card.SetActive(false);
        card.SetActive(true);
        Click("BtnUnlock");
        Assert.Equal("30", Text("TxtGems")); // charged once after the card was disabled and enabled again
        // The card redraws at once with its title and its Play button.
        Assert.Equal("City", Text("TxtStageTitle#2"));
        Assert.True(Shown("BtnPlay#2"));
        Assert.Contains(MapType.City, Saved().unlockedMaps);
    }

    [Fact]
    public void TooFewGemsShowNotEnoughGemsWhereBuyOpensTheGemsShopAndCancelCloses()
    {
        // 10 gems cannot pay for the unlock. Cancel closes the window, and Buy opens the gems
        // shop; the stage and the gems stay as they were.
        Data.Progress.gems = 10;
        Wait(1);
        NotEnoughGemsPanel panel = Host.Find("NotEnoughGemsPanel").GetComponent<NotEnoughGemsPanel>();
        int accepted = 0, declined = 0;
        panel.evtAccepted += () => accepted++;
        panel.evtDeclined += () => declined++;
        Click("BtnUnlock");
        Assert.True(Shown("NotEnoughGemsWindow"));
        Click("BtnNotEnoughGemsCancel");
        Assert.False(Shown("NotEnoughGemsWindow"));
        Click("BtnUnlock");
        Click("BtnNotEnoughGemsBuy");
        Assert.Equal((1, 1), (accepted, declined)); // Buy raises only evtAccepted
        Assert.False(Shown("NotEnoughGemsWindow"));
        Assert.True(Shown("GemsShopPanel"));
        Assert.Equal("???", Text("TxtStageTitle#2"));
        Assert.Equal(10, Data.Progress.gems);
    }

    [Fact]
    public void TopBarShowsCurrenciesEnergyAndXPAndFollowsChanges()
    {
        // XP 250 is level 2, with 300 as the level's top. The bar reads 0.5 rather than 250/300,
        // so it measures progress within the level.
        Data.Progress.coins = 36;
        Data.Progress.gems = 100;
        Data.Progress.xp = 250;
        Data.Progress.energyLevel = 3;
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now.AddSeconds(-40);
        Wait(1);
        Assert.Equal("2", Text("TxtXPLevel"));
        Assert.Equal("250/300", Text("TxtXP"));
        Assert.Equal(0.5f, Host.Find("XPBar").GetComponent<tk2dClippedSprite>().ClipRect.width, 3);
        Assert.Equal("3", Text("TxtEnergy"));
        // Energy 3 of 5 fills the bar to 0.6. 40 s since the last use leave 60 s of a 100-second
        // recharge, shown as minutes and unpadded seconds: 1:0 or 0:59, depending on when the
        // label updates.
        Assert.Equal(0.6f, Host.Find("EnergyBar").GetComponent<tk2dClippedSprite>().ClipRect.width, 3);
        Assert.Matches("^(1:0|0:59)$", Text("TxtEnergyTimer"));
        Assert.False(Shown("IconEnergyFrozen"));
        // Changes made through the managers reach the labels: 36 + 64 coins and 100 - 36 gems.
        CoinsManager.Instance.AddCoins(64);
        GemsManager.Instance.RemoveGems(36);
        Assert.Equal("100", Text("TxtCoins"));
        Assert.Equal("64", Text("TxtGems"));
    }

    [Fact]
    public void SettingsToggleSaveSetTheVolumesAndShowTheirState()
    {
        Wait(1);
        Assert.True(!Shown("MusicOff") && !Shown("SoundOff") && Shown("TutorialOn"));
        // Each toggle flips its setting, shows its off icon, sets its MasterAudio volume to 0 and
        // saves. A second tap brings the volume back to 0.5.
        Click("BtnMusic");
        Click("BtnSound");
        Click("BtnTutorial");
        Assert.True(Shown("MusicOff") && Shown("SoundOff") && !Shown("TutorialOn"));
        Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(0f, MasterAudio.MasterVolumeLevel);
        Progress saved = Saved();
        Assert.False(saved.music || saved.sound || saved.tutorial);
        Click("BtnMusic");
        Click("BtnSound");
        Assert.True(!Shown("MusicOff") && !Shown("SoundOff"));
        Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(0.5f, MasterAudio.MasterVolumeLevel);
        Assert.True(Saved().music && Saved().sound);
    }

    [Fact]
    public void InfoAndMoreGamesOpenTheirLinksAndRankingsAndAchievementsGoToGooglePlay()
    {
        Wait(1);
        int signIns = 0;
        GooglePlayConnection.ActionConnectionResultReceived += r => signIns++;
        // Printed collects the log output, and each link button prints OpenURL with its Data link.
        string printed = Printed(() => { Click("BtnInfo"); Click("BtnMoreGames"); });
        Assert.Contains("OpenURL: " + Data.infoLink, printed);
        Assert.Contains("OpenURL: " + Data.gamesLink, printed);
        Click("BtnRankings");
        Click("BtnAchievements");
        Assert.Equal(2, signIns); // not signed in: each asks Google Play to sign in
    }

    [Fact]
    public void FacebookPanelAndAvatarAskFacebookToSignIn()
    {
        Wait(1);
        int logins = 0;
        SPFacebook.OnAuthCompleteAction += r => logins++;
        // Sign-in is asked for twice, once by the Facebook window's button and once by the avatar.
        // Cancel closes the window without asking.
        Click("BtnFacebook");
        Assert.Equal("Sign in with Facebook and get 10 gems", Text("TxtFacebookOffer"));
        Assert.False(Shown("FacebookLoggedIn"));
        Click("BtnFacebookCancel");
        Assert.False(Shown("FacebookWindow"));
        Click("BtnFacebook");
        Click("BtnFacebookSignIn");
        Assert.False(Shown("FacebookWindow"));
        Click("BtnAvatar");
        Assert.Equal(2, logins);
        Assert.True(Shown("AvatarDummy"));
    }

    [Fact]
    public void FreeCoinsVideoAddsTheRewardAndWithNoAdReadyAdsNotAvailableShows()
    {
        Data.Progress.coins = 100;
        Wait(1);
        // No ad is ready at first, so the coins stay at 100 and AdsNotAvailableWindow opens. After
        // 1.1 s an ad has loaded and its reward makes 300, which is saved. The next tap finds no
        // ad again.
        Click("BtnFreeCoins");
        Assert.Equal("100", Text("TxtCoins"));
        Assert.True(Shown("AdsNotAvailableWindow"));
        Click("BtnAdsNotAvailableCancel");
        Assert.False(Shown("AdsNotAvailableWindow"));
        Wait(1.1f);
        Click("BtnFreeCoins");
        Assert.Equal("300", Text("TxtCoins"));
        Assert.Equal(300, Saved().coins);
        Click("BtnFreeCoins");
        Assert.Equal("300", Text("TxtCoins"));
        Assert.True(Shown("AdsNotAvailableWindow"));
    }

    [Fact]
    public void ATipAndTheNextTutorialLineShowWhileTheTutorialIsOn()
    {
        Wait(1);
        Assert.Contains(Text("TxtTip"), Data.tips);
        Assert.Equal(Data.tutorialLines[0], Text("TxtTutorial"));
        // OK hides the panel and saves index 1. Boot restarts from SaveDir, and the next line
        // shows.
        Click("BtnTutorialOK");
        Assert.False(Shown("TutorialPanel"));
        Assert.Equal(1, Saved().tutorialIndex);
        Host.Boot(SaveDir);
        Wait(1);
        Assert.Equal(Data.tutorialLines[1], Text("TxtTutorial"));
        // Turning the tutorial off is saved, so after a reboot the panel stays hidden.
        Click("BtnTutorial");
        Host.Boot(SaveDir);
        Wait(1);
        Assert.False(Shown("TutorialPanel"));
    }

    [Fact]
    public void EscapeAsksToExitNoStaysYesQuits()
    {
        Wait(1);
        // The tutorial panel is closed first so that Escape reaches the exit dialog. Dialog(false)
        // answers No and stays in ChooseStage; Dialog(true) asks to quit.
        Click("BtnTutorialOK");
        Escape();
        Assert.Equal("Exit", AndroidDialog.Current.Title);
        Host.Dialog(false);
        Wait(0.5f);
        Assert.False(Engine.QuitRequested);
        Assert.Equal("ChooseStage", Engine.ActiveScene);
        Escape();
        Host.Dialog(true);
        Assert.True(Engine.QuitRequested);
    }
}
