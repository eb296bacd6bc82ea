/*
 * Play tests for the CarsSelection scene, which OpenCars reaches through the first stage card. A
 * carousel of three car cards drives stat views for the selected car. The tests scroll it, click
 * upgrade and buy buttons, and check labels, clipped bar widths and coins. SavedCars reads the
 * cars file back, to prove that purchases and upgrades are written to disk and not only held in
 * Data.Cars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class CarsSelectionTests : PlayTest
{
    static void OpenCars()
    {
        Wait(1);
        Click("BtnPlay");
        Wait(0.1f);
    }

    /// <summary>
    /// Returns the k-th card with that name, counted from 1.
    /// </summary>
    static Transform CarCard(int k) { return Host.Find("CarGUIContainer(Clone)#" + k).transform; }

    static void AssertSelected(int index, string name)
    {
        Assert.Equal(name, Text("TxtCarName"));
        Transform[] cards = Enumerable.Range(1, 3).Select(CarCard).ToArray();
        for (int i = 0; i < 3; i++)
        {
            // The selected card must be larger than each of the others. Every card must own
            // exactly one ParticleSystem, and only the selected card's may emit.
            if (i != index) Assert.True(cards[index].localScale.x > cards[i].localScale.x, "car " + i + " as big as the selected one");
            Assert.Equal(i == index, cards[i].GetComponentsInChildren<ParticleSystem>().Single().emission.enabled);
        }
    }

    /// <summary>
    /// Returns the width of a clipped sprite's rect inside a stat view, which serves as that bar's
    /// fill fraction.
    /// </summary>
    static float ClipWidth(string bar, StatType type) { return Host.Find("StatView" + type).transform.Find(bar).GetComponent<tk2dClippedSprite>().ClipRect.width; }

    List<Car> SavedCars()
    {
        // The file holds a Base64 JSON list of cars followed by one trailing B. The B is checked
        // and cut off before decoding.
        string s = SavedFile("Cars.dat");
        Assert.EndsWith("B", s);
        return JsonConvert.DeserializeObject<List<Car>>(Encoding.UTF8.GetString(Convert.FromBase64String(s.Substring(0, s.Length - 1))));
    }

    [Fact]
    public void CarouselStartsOnTheSavedCarAndSelectsTheCarScrolledToTheSelector()
    {
        // Current car index 2 makes the carousel open on the third card. Scrolling to 0 selects
        // the first card and 0.5 selects the middle one.
        Data.Progress.currentCarIndex = 2;
        OpenCars();
        Transform[] cards = Enumerable.Range(1, 3).Select(CarCard).ToArray();
        Assert.All(cards, c => Assert.Equal("Content", c.parent.name));
        Assert.True(cards[0].position.x < cards[1].position.x && cards[1].position.x < cards[2].position.x);
        AssertSelected(2, "LAMBORGHINI");
        Host.Scroll("CarsScroll", 0);
        Wait(0.1f);
        AssertSelected(0, "MUSTANG");
        Host.Scroll("CarsScroll", 0.5f);
        Wait(0.1f);
        AssertSelected(1, "CAMARO");
    }

    [Fact]
    public void StatViewsShowBarMarksPriceAndBuyLockedOrMaxForTheSelectedCar()
    {
        // Handling at index 4 is its last level: the bar is full and TxtMax replaces both upgrade
        // buttons.
        Data.Cars[0].Handling.CurrentLevelIndex = 4;
        OpenCars();
        // Acceleration at index 0 fills a fifth of its bar, one of the five marks, against a full
        // grey bar.
        Assert.Equal(0.2f, ClipWidth("Bar", StatType.Acceleration), 3);
        Assert.Equal(1f, ClipWidth("BarGrey", StatType.Acceleration), 3);
        Assert.Equal(5, Host.Find("StatViewMaxSpeed").GetComponentsInChildren<tk2dUIMask>().Length);
        Assert.Equal(new[] { "300", "400" }, new[] { Text("TxtPriceAcceleration"), Text("TxtPriceMaxSpeed") });
        Assert.True(Shown("BtnUpgradeAcceleration") && !Shown("BtnUpgradeLockedAcceleration") && !Shown("TxtMaxAcceleration"));
        Assert.True(Shown("TxtMaxHandling") && !Shown("BtnUpgradeHandling") && !Shown("BtnUpgradeLockedHandling"));
        Assert.Equal(1f, ClipWidth("Bar", StatType.Handling), 3);
        // The second car is locked, so its upgrades show the locked button, while its bar still
        // draws its level.
        Host.Scroll("CarsScroll", 0.5f);
        Wait(0.1f);
        Assert.True(Shown("BtnUpgradeLockedHandling") && !Shown("BtnUpgradeHandling") && !Shown("TxtMaxHandling"));
        Assert.Equal(0.2f, ClipWidth("Bar", StatType.Handling), 3);
        Assert.Equal(5, Host.Find("StatViewHandling").GetComponentsInChildren<tk2dUIMask>().Length);
    }

    [Fact]
    public void UpgradeTakesCoinsRaisesTheLevelSavesAndRedrawsAndTooFewCoinsOfferTheCoinsShop()
    {
        CoinsManager.Instance.Coins = 1000;
        OpenCars();
        // The upgrade takes 300 of the 1000 coins and raises the level index to 1, a bar of 0.4 or
        // two fifths. It saves the change and prices the next level at 840.
        Click("BtnUpgradeAcceleration");
        Assert.Equal("700", Text("TxtCoins"));
        Assert.Equal("840", Text("TxtPriceAcceleration"));
        Assert.Equal(0.4f, ClipWidth("Bar", StatType.Acceleration), 3);
        Assert.Equal(1, SavedCars()[0].Acceleration.CurrentLevelIndex);
        // 840 is more than the 700 left, so nothing changes and NotEnoughCoinsWindow opens. Its
        // Buy button opens the coins shop.
        Click("BtnUpgradeAcceleration");
        Assert.True(Shown("NotEnoughCoinsWindow"));
        Assert.Equal("700", Text("TxtCoins"));
        Assert.Equal(1, Data.Cars[0].Acceleration.CurrentLevelIndex);
        Click("BtnNotEnoughCoinsBuy");
        Assert.False(Shown("NotEnoughCoinsWindow"));
        Assert.True(Shown("CoinsShopPanel"));
    }

    [Fact]
    public void BuyingACarUnlocksItForItsPriceAndTooFewCoinsOfferTheCoinsShop()
    {
        CoinsManager.Instance.Coins = 6300;
        OpenCars();
        // The first Buy button found belongs to the second car and costs 5000 of the 6300 coins.
        // After that only the third car's price remains, so the single TxtCarPrice shows 20000.
        Click("BtnBuyCar");
        Assert.Equal("1300", Text("TxtCoins"));
        Assert.True(SavedCars()[1].IsUnlocked);
        Assert.Equal("20000", Text("TxtCarPrice"));
        Assert.Null(Host.Find("TxtCarPrice#2"));
        // The Camaro was bought from beside the selected Mustang: the views stay on the Mustang.
        Assert.Equal("MUSTANG", Text("TxtCarName"));
        // The upgrade goes to the selected first car. 1300 - 300 leaves 1000, too few for the next
        // car.
        Click("BtnUpgradeAcceleration");
        Assert.Equal(new[] { 1, 0 }, new[] { Data.Cars[0].Acceleration.CurrentLevelIndex, Data.Cars[1].Acceleration.CurrentLevelIndex });
        Click("BtnBuyCar");
        Assert.True(Shown("NotEnoughCoinsWindow"));
        Assert.Equal("1000", Text("TxtCoins"));
        Assert.False(Data.Cars[2].IsUnlocked);
    }

    [Fact]
    public void WithNoEnergyPlayOffersTheEnergyShopWhoseFreezeLetsThePlayerPlay()
    {
        // With no energy, Play opens NotEnoughEnergyWindow, and its Buy opens the energy shop
        // without leaving the scene. The first pack, a freeze, then lets Play start the race.
        Data.Progress.gems = 50;
        Data.Progress.energyLevel = 0;
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now;
        OpenCars();
        Click("BtnPlay");
        Assert.True(Shown("NotEnoughEnergyWindow"));
        Click("BtnNotEnoughEnergyBuy");
        Assert.False(Shown("NotEnoughEnergyWindow"));
        Assert.True(Shown("EnergyShopPanel"));
        Wait(0.1f);
        Assert.Equal("CarsSelection", Engine.ActiveScene);
        Click("BtnEnergyPack0");
        Wait(1);
        Click("BtnPlay");
        Wait(0.1f);
        Assert.Equal("GamePlay", Engine.ActiveScene);
    }

    [Fact]
    public void PlayWithALockedCarAsksToBuyItNoClosesYesBuysSavesItAsCurrentAndRaces()
    {
        CoinsManager.Instance.Coins = 6000;
        OpenCars();
        // Scrolls to the locked second car, where Play asks to buy it for 5000. No closes the
        // window and leaves the car locked.
        Host.Scroll("CarsScroll", 0.5f);
        Wait(0.1f);
        Click("BtnPlay");
        Assert.Equal("5000", Text("TxtBuyThisCarPrice"));
        Click("BtnBuyThisCarNo");
        Assert.False(Shown("BuyThisCarWindow"));
        Assert.False(Data.Cars[1].IsUnlocked);
        Wait(0.1f);
        Assert.Equal("CarsSelection", Engine.ActiveScene);
        Click("BtnPlay");
        // Yes pays 5000 of the 6000 coins, saves the car as unlocked and as current index 1, and
        // starts the race.
        Click("BtnBuyThisCarYes");
        Wait(0.1f);
        Assert.Equal("GamePlay", Engine.ActiveScene);
        Assert.Equal(1000, CoinsManager.Instance.Coins);
        Assert.True(SavedCars()[1].IsUnlocked);
        Assert.Equal(1, Saved().currentCarIndex);
    }

    [Fact]
    public void EscapeGoesBackToChooseStage()
    {
        OpenCars();
        // Escape goes back to ChooseStage, which opens on its first card, Desert.
        Escape();
        Wait(0.1f);
        Assert.Equal("ChooseStage", Engine.ActiveScene);
        Assert.Equal("Desert", Text("TxtStageTitle"));
    }
}
