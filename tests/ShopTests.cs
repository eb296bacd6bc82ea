/*
 * Plays the coins, energy and gems shops by clicking named buttons, and checks both the labels on
 * screen and the saved Progress. Each test sets coins, gems or energy first. It then follows a
 * purchase that succeeds and one that falls short and sends the player to the gems shop instead.
 */
using System;
using System.Linq;
using Xunit;

public class ShopTests : PlayTest
{
    /// <summary>
    /// Reads the three pack labels by putting 0, 1 and 2 into the format, so TxtCoinsPack{0}Price
    /// becomes TxtCoinsPack1Price for index 1.
    /// </summary>
    static string[] Texts(string format) { return Enumerable.Range(0, 3).Select(i => Text(string.Format(format, i))).ToArray(); }

    [Fact]
    public void CoinsShopSellsCoinsForGemsSendsToTheGemsShopWhenShortAndSlidesAwayOnBack()
    {
        Data.Progress.coins = 0;
        Data.Progress.gems = 60;
        Wait(1);
        Click("BtnCoins");
        Assert.Equal(new[] { "10", "50", "100" }, Texts("TxtCoinsPack{0}Price"));
        Assert.Equal(new[] { "1000", "6000", "15000" }, Texts("TxtCoinsPack{0}Value"));
        Click("BtnCoinsShopBack");
        Wait(1);
        Assert.False(Shown("CoinsShopPanel"));
        Click("BtnCoins");
        // Pack 1 costs 50 gems for 6000 coins, so 60 gems fall to 10. The repeat with 10 gems is
        // short, opens the gems shop and leaves coins at 6000.
        Click("BtnCoinsPack1");
        Wait(1);
        Assert.Equal("6000", Text("TxtCoins"));
        Assert.Equal("10", Text("TxtGems"));
        Assert.False(Shown("CoinsShopPanel"));
        Click("BtnCoins");
        Click("BtnCoinsPack1");
        Wait(1);
        Assert.False(Shown("CoinsShopPanel"));
        Assert.True(Shown("GemsShopPanel"));
        Assert.Equal(6000, Saved().coins);
    }

    [Fact]
    public void EnergyShopAddsEnergyFreezesItForTwelveHoursAndSendsToTheGemsShopWhenShort()
    {
        Data.Progress.gems = 56;
        Data.Progress.energyLevel = 3;
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now;
        Wait(1);
        Click("BtnEnergy");
        Assert.Equal(new[] { "50", "5", "20" }, Texts("TxtEnergyPack{0}Price"));
        // Pack 1 trades 5 gems for one energy: gems go from 56 to 51 and energy from 3 to 4.
        Click("BtnEnergyPack1");
        Assert.Equal("4", Text("TxtEnergy"));
        Assert.Equal("51", Text("TxtGems"));
        Wait(1);
        Assert.False(Shown("EnergyShopPanel"));
        Click("BtnEnergy");
        // Pack 0 costs 50 gems and freezes energy. The timer starts just under 12 hours, and the 1
        // gem left is too few for the next pack.
        Click("BtnEnergyPack0");
        Wait(1);
        Assert.True(Shown("IconEnergyFrozen"));
        Assert.StartsWith("11:59:", Text("TxtEnergyTimer"));
        Assert.True(Saved().isEnergyFreezed);
        Click("BtnEnergy");
        Click("BtnEnergyPack1");
        Wait(1);
        Assert.False(Shown("EnergyShopPanel"));
        Assert.True(Shown("GemsShopPanel"));
        Assert.Equal("1", Text("TxtGems"));
    }

    [Fact]
    public void EnergyBoughtInTheShopIsSaved()
    {
        Data.Progress.gems = 20;
        Data.Progress.energyLevel = 3;
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now;
        Wait(1);
        Click("BtnEnergy");
        // Pack 2 costs 20 gems and adds 5 energy, 3 to 8, and the save holds it without any wait.
        Click("BtnEnergyPack2");
        Assert.Equal(8, Saved().energyLevel);
    }

    [Fact]
    public void GemsShopShowsBuyAndGoesToBillingWhichAddsGemsOnlyWhenPaid()
    {
        AndroidInAppPurchaseManager.Client.AddProduct("gems_medium", "$4.99");
        Data.Progress.gems = 36;
        Wait(1);
        Click("BtnGems");
        Assert.Equal(new[] { "100", "500", "1200" }, Texts("TxtGemsPack{0}Value"));
        // Only gems_medium has a store price, so pack 0 shows BUY.
        Assert.Equal("BUY", Text("TxtGemsPack0Price"));
        // Billing does not succeed on this first click, so gems stay at 36. After a paid purchase,
        // pack 1 adds 500 to reach 536.
        Click("BtnGemsPack1");
        Assert.Equal("36", Text("TxtGems"));
        Assert.True(Shown("GemsShopPanel"));
        AndroidInAppPurchaseManager.Client.NextPurchaseSucceeds = true;
        Click("BtnGemsPack1");
        Wait(1);
        Assert.Equal("536", Text("TxtGems"));
        Assert.Equal(536, Saved().gems);
        Assert.False(Shown("GemsShopPanel"));
    }

    [Fact]
    public void GemsShopShowsTheStoresPrice()
    {
        AndroidInAppPurchaseManager.Client.AddProduct("gems_medium", "$4.99");
        Wait(1);
        Click("BtnGems");
        Assert.Equal("$4.99", Text("TxtGemsPack1Price"));
    }
}
