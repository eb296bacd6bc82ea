/*
 * Checks game rules by calling the game's classes directly: stat levels, XP, prices, factor
 * scaling, energy, two object pools, path search, stage locks and the continue-race panel. The
 * tests write into the shared static Data and into singletons such as EnergyManager.Instance, so
 * each test sets the fields it depends on before asserting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The game's rules, each checked through the game's own code.</summary>
public class RulesTests : GameTest
{
    /// <summary>
    /// A bare map with no scene around it; roadContainer is the map's own transform, so it is not
    /// left unset.
    /// </summary>
    static MapManager NewMap()
    {
        MapManager map = new GameObject("Map").AddComponent<MapManager>();
        map.roadContainer = map.transform;
        return map;
    }

    static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Ui.Go(name, parent).AddComponent<T>();
    }

    [Fact]
    public void StatLevelsAndPricesStepLinearlyAndUpgradeStopsAtTheLastLevel()
    {
        Stat s = new Stat { levelsCount = 5, minValue = 10, maxValue = 20, minPrice = 100, maxPrice = 333 };
        Assert.Equal(10f, s.CurrentLevel.value);
        Assert.Equal(100, s.CurrentLevel.priceInCoins);
        // Index 2 gives value 10 + 2 × (20 − 10) / 5 = 14 and price 100 + 2 × (333 − 100) / 5 =
        // 193.2, expected as 193. The span is split by levelsCount, so no level reaches maxValue
        // or maxPrice.
        s.CurrentLevelIndex = 2;
        Assert.Equal(14f, s.CurrentLevel.value, 4);
        Assert.Equal(193, s.CurrentLevel.priceInCoins);
        // Indices -1 and 5 are outside the five levels and give value 1 and price 100, not a
        // clamped level.
        foreach (int outside in new[] { -1, 5 })
        {
            s.CurrentLevelIndex = outside;
            Assert.Equal(1f, s.CurrentLevel.value);
            Assert.Equal(100, s.CurrentLevel.priceInCoins);
        }
        s.CurrentLevelIndex = 0;
        for (int i = 0; i < 3; i++) s.Upgrade();
        Assert.False(s.IsFullyUpgrated);
        // Eight upgrades from index 0 stop at index 4, the last level, whose value is 10 + 4 × 2 =
        // 18.
        for (int i = 0; i < 5; i++) s.Upgrade();
        Assert.True(s.IsFullyUpgrated);
        Assert.Equal(4, s.CurrentLevelIndex);
        Assert.Equal(18f, s.CurrentLevel.value, 4);
    }

    [Fact]
    public void XPLevelRatioAndCurrentMaxFollowTheLevelSpan()
    {
        Data.maxXP = 1000;
        Data.maxXPLevel = 10;
        // Each case is (xp, level, ratio, current max). With 1000 XP over 10 levels, a level spans
        // 100 XP. So 250 gives level 2, a ratio of 0.5 through that level and a current max of
        // 300. At 1000 the level is 10, the ratio restarts at 0 and the max runs on to 1100.
        foreach (var c in new[] { (0, 0f, 0f, 100f), (250, 2f, 0.5f, 300f), (999, 9f, 0.99f, 1000f), (1000, 10f, 0f, 1100f) })
        {
            Data.Progress.xp = c.Item1;
            Assert.Equal(c.Item2, Data.XPLevel);
            Assert.Equal(c.Item3, Data.XPRatio, 4);
            Assert.Equal(c.Item4, Data.XPCurrMax, 3);
        }
    }

    [Fact]
    public void CoinValueAndExtraTimePriceFollowTheLocation()
    {
        // XP 250 is level 2, and CoinValue stays 3 in both locations, so coinsFactor does not
        // change it.
        Data.Progress.xp = 250;
        Data.locations[0].coinsFactor = 1;
        Data.locations[1].coinsFactor = 1.5f;
        Data.CurrentLocationIndex = 0;
        Assert.Equal(3, Data.CoinValue);
        Assert.Equal(new[] { 25, 50, 100 }, new[] { Data.CoinsForExtraTime(0), Data.CoinsForExtraTime(1), Data.CoinsForExtraTime(2) });
        Data.CurrentLocationIndex = 1;
        Assert.Equal(3, Data.CoinValue);
        // With coinsFactor 1.5 the prices are 25 × 1.5 = 37.5, cut to 37, then 75, and 25 × 8 ×
        // 1.5 = 300 for step 3.
        Assert.Equal(new[] { 37, 75, 300 }, new[] { Data.CoinsForExtraTime(0), Data.CoinsForExtraTime(1), Data.CoinsForExtraTime(3) });
    }

    [Fact]
    public void FactorsScaleCheckpointsAndSpawnsAndTruncate()
    {
        CheckPointData cp = new CheckPointData { checkpointLenght = 200, increaseAmount = 5, startTime = 11.7f, additionalTime = 10.5f };
        CheckPointData c = cp.GetAFactor(1.5f);
        // Scaled by 1.5, length 200 becomes 300 and increase 5 becomes 7.5, cut to 7. The two
        // times are only truncated, 11.7 to 11 and 10.5 to 10, not scaled, and the original keeps
        // its 200.
        Assert.Equal((300, 7, 11f, 10f), (c.checkpointLenght, c.increaseAmount, c.startTime, c.additionalTime));
        Assert.Equal(200, cp.checkpointLenght);
        SpawnStats s = new SpawnStats { minSpawnDistance = 4, maxSpawnDistance = 10, maxSpawnAllowed = 5 }.GetAFactor(1.5f);
        Assert.Equal((6f, 15f, 7), (s.minSpawnDistance, s.maxSpawnDistance, s.maxSpawnAllowed));
    }

    [Fact]
    public void EatingEnergySpendsTheLastPointButNothingWhileFrozen()
    {
        EnergyManager em = EnergyManager.Instance;
        Data.Progress.energyLevel = 2;
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now;
        em.EatOneEnergy();
        Assert.Equal(1, em.EnergyLevel);
        em.EatOneEnergy();
        Assert.Equal(0, em.EnergyLevel);
        em.EatOneEnergy();
        Assert.Equal(0, em.EnergyLevel);

        Data.Progress.energyLevel = 3;
        em.IsEnergyFreezed = true;
        em.EatOneEnergy();
        Assert.Equal(3, em.EnergyLevel);
    }

    [Fact]
    public void ObjectsPoolCreatesUpToTheCapThenReusesAnIdleOne()
    {
        GameObject prefab = Ui.Prefab("Rock");
        prefab.AddComponent<RoadItem>();
        ObjectsPool<RoadItem> pool = new ObjectsPool<RoadItem> { prefabs = new List<GameObject> { prefab }, maxAllowed = 2 };
        RoadItem a = pool.CreateObj(), b = pool.CreateObj();
        Assert.NotSame(a, b);
        Assert.True(a.gameObject.activeSelf);
        Assert.Null(pool.CreateObj());
        // Once a belongs to the pool and is disabled, the next request hands back a itself, active
        // again, and the cap of two is reached once more.
        a.ObjPool = pool;
        a.Disable();
        Assert.False(a.gameObject.activeSelf);
        Assert.Same(a, pool.CreateObj());
        Assert.True(a.gameObject.activeSelf);
        Assert.Equal((2, 0), (pool.CountEnabled, pool.CountDisabled));
        Assert.Null(pool.CreateObj());
    }

    [Fact]
    public void PoolManagerReusesAnInactiveCopyElseMakesOne()
    {
        PoolManager pm = new GameObject("Pools").AddComponent<PoolManager>();
        GameObject skid = Ui.Prefab("Skid"), cloud = Ui.Prefab("Cloud");
        GameObject a = pm.GetObject(skid), b = pm.GetObject(skid);
        Assert.NotSame(a, b);
        Assert.True(a.activeSelf && b.activeSelf);
        a.SetActive(false);
        // An inactive skid copy is not handed out for a different prefab.
        Assert.NotSame(a, pm.GetObject(cloud));
        Assert.Same(a, pm.GetObject(skid));
        Assert.True(a.activeSelf);
        GameObject c = pm.GetObject(skid);
        Assert.NotSame(a, c);
        Assert.NotSame(b, c);
    }

    [Fact]
    public void MapFindsTheNextAndClosestPathPoint()
    {
        MapManager map = NewMap();
        List<Vector3> path = new List<Vector3>();
        for (int i = 0; i < 40; i++) path.Add(new Vector3(0, 2 * i, 0));
        map.Path = path;
        Assert.Equal(5, map.NexPathPointIndex(new Vector3(0.5f, 10.4f, 0)));
        Assert.Equal(7, map.NexPathPointIndex(new Vector3(0.5f, 10.4f, 0), 8));

        // At y 11.5 the car is between point 5 at y 10 and point 6 at y 12, giving index 5 and f =
        // (11.5 − 10) / 2 = 0.75. One unit further, at 12.5, the segment starts at point 6 with f
        // = 0.25, and neither search adds points.
        PathPoint before = map.GetClosestPathPoint(new Vector3(0.3f, 11.5f, 0), 2);
        Assert.Equal((5, 0.75f), (before.index, (float)Math.Round(before.f, 4)));
        Assert.Equal(new Vector3(0, 10, 0), before.point);
        Assert.Equal(11.5f, before.smoothPoint.y, 4);
        PathPoint after = map.GetClosestPathPoint(new Vector3(0.3f, 12.5f, 0), 2);
        Assert.Equal((6, 0.25f), (after.index, (float)Math.Round(after.f, 4)));
        Assert.Equal(12.5f, after.smoothPoint.y, 4);
        Assert.Equal(40, map.Path.Count);

        foreach (int last in new[] { 37, 38 }) // near the end, the car ahead of the last point
            Assert.Equal(38, map.GetClosestPathPoint(new Vector3(0, 90, 0), last).index);
        // Asking for index 40 or 45, past the end, grows Path to 46 points; the returned index and
        // point are the requested ones.
        PathPoint end = map.PathPoint(40), beyond = map.PathPoint(45);
        Assert.Equal((40, 45, 46), (end.index, beyond.index, map.Path.Count));
        Assert.Equal(map.Path[45], beyond.point);
    }

    [Fact]
    public void StagesAreLockedUnlessTheirMapIsUnlocked()
    {
        StagesModel model = new GameObject("Stages").AddComponent<StagesModel>();
        model.Stages = new List<Stage> { new Stage { mapType = MapType.Desert }, new Stage { mapType = MapType.City }, new Stage { mapType = MapType.Snow } };
        // Setting IsLocked on the Desert stage does not stick: it reads unlocked, while City and
        // Snow read locked until UnlockMap is Snow, after which only City stays locked.
        model.Stages[0].IsLocked = true;
        Assert.Equal(new[] { false, true, true }, model.Stages.ConvertAll(s => s.IsLocked));
        Data.Progress.UnlockMap = MapType.Snow;
        Assert.Equal(new[] { false, true, false }, model.Stages.ConvertAll(s => s.IsLocked));
    }

    [Fact]
    public void TimeBoosterChangeToCheckpointDataIsKept()
    {
        MapManager map = NewMap();
        float before = map.CheckPointData.additionalTime;
        // The property must hand back the same stored data each time, so a change made through it
        // is seen on the next read.
        map.CheckPointData.additionalTime += 1;
        Assert.Equal(before + 1, map.CheckPointData.additionalTime);
    }

    [Fact]
    public void HiddenContinueRacePanelIgnoresTheRewardedVideo()
    {
        Wait(1);
        NewMap();
        TimeManager time = new GameObject("Time").AddComponent<TimeManager>();
        GameObject root = new GameObject("ContinueRacePanel");
        // The panel is assembled on an inactive root so every field is assigned before Unity runs
        // the component's Awake and OnEnable on activation.
        root.SetActive(false);
        ContinueRacePanel panel = root.AddComponent<ContinueRacePanel>();
        panel.panel = Ui.Go("Panel", root).transform;
        panel.timeOut = Ui.Go("TimeOut", root).transform;
        panel.backButton = Ui.Button("BtnBack", root);
        panel.btnVideoAds = Ui.Button("BtnVideo", root);
        panel.btnCoins = Ui.Button("BtnCoins", root);
        panel.extraTimeText = Ui.Text("TxtExtra", root);
        panel.coinsNeeded = Ui.Text("TxtCoinsNeeded", root);
        panel.barTimer = Add<ContinueRaceBarTimer>("Bar", root);
        panel.barTimer.btn = Ui.Button("BtnBar", root);
        panel.barTimer.bar = Add<tk2dClippedSprite>("BarSprite", root);
        root.SetActive(true);
        // The timer's object is switched off. TimeLeft is expected to stay at 10 after each
        // rewarded-video call, first with the panel shown and then with it hidden.
        time.gameObject.SetActive(false);

        Wait(1.1f);
        HeyZapManager.Instance.ShowContinueRace();
        Assert.Equal(10f, time.TimeLeft);
        root.SetActive(false);
        Wait(2.1f);
        HeyZapManager.Instance.ShowContinueRace();
        Assert.Equal(10f, time.TimeLeft);
    }
}
