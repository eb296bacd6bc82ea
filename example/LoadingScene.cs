/*
 * Builds the first scene. It sets up the cameras and game manager, then a Managers object holding
 * the data, coins, energy, gems, panel, store, ads, Facebook and Google Play managers, and finally
 * a LoadingBar. Data fills DataManager with XP limits, default spawn settings, three locations,
 * three cars with upgradeable stats, tutorial lines and tips. It then calls the asset builders,
 * which add prefabs to the lists it has just created.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first scene: the persistent managers with the game's data as their inspector values, the
/// GameManager and the LoadingBar, which loads ChooseStage.
/// </summary>
public static class LoadingScene
{
    public static void Build()
    {
        Ui.Cameras();
        Ui.GameManager();
        GameObject managers = Ui.Go("Managers");
        Data(Ui.Go("DataManager", managers).AddComponent<DataManager>());
        CoinsManager coins = Ui.Go("CoinsManager", managers).AddComponent<CoinsManager>();
        // Packs pairs the two arrays by index, so a price of 10 gives 1000, 50 gives 6000 and 100
        // gives 15000.
        coins.packs = Packs(new[] { 10, 50, 100 }, new[] { 1000, 6000, 15000 });
        EnergyManager energy = Ui.Go("EnergyManager", managers).AddComponent<EnergyManager>();
        energy.packs = Packs(new[] { 50, 5, 20 }, new[] { 0, 1, 5 });
        GemsManager gems = Ui.Go("GemsManager", managers).AddComponent<GemsManager>();
        gems.SKUPacks = new List<SKUPack>
        {
            new SKUPack { SKU = "gems_small", value = 100 },
            new SKUPack { SKU = "gems_medium", value = 500 },
            new SKUPack { SKU = "gems_large", value = 1200 },
        };
        Ui.Go("PanelManager", managers).AddComponent<PanelManager>();
        Ui.Go("StoreManager", managers).AddComponent<StoreManager>();
        HeyZapManager ads = Ui.Go("HeyZapManager", managers).AddComponent<HeyZapManager>();
        // The tag list reads the tag names from the HeyZapManager's own fields.
        ads.tags = new List<string> { ads.freeCoinsTag, ads.continueRaceTag, ads.freeBoosters };
        Ui.Go("FacebookManager", managers).AddComponent<FacebookManager>();
        Ui.Go("GooglePlayManager", managers).AddComponent<GooglePlayManagerByWelnetor>();
        Ui.Go("LoadingBar").AddComponent<LoadingBar>().sprite = Ui.Sprite("Bar", null).gameObject;
    }

    static List<EnergyPack> Packs(int[] prices, int[] values)
    {
        // The loop runs over prices.Length, so values must have at least as many entries; both the
        // coins and the energy packs are built as EnergyPack.
        var packs = new List<EnergyPack>();
        for (int i = 0; i < prices.Length; i++) packs.Add(new EnergyPack { price = prices[i], value = values[i] });
        return packs;
    }

    static void Data(DataManager dm)
    {
        dm.maxXP = 1000;
        dm.maxXPLevel = 10;
        dm.defaultLocation = new DefaultLocation
        {
            roadItemsSpawnStats = new SpawnStats { minSpawnDistance = 4, maxSpawnDistance = 10, maxSpawnAllowed = 10 },
            carsSpawnStats = new SpawnStats { minSpawnDistance = 8, maxSpawnDistance = 16, maxSpawnAllowed = 6 },
            checkPointData = new CheckPointData { checkpointLenght = 120 },
        };
        dm.locations = new List<Location>
        {
            Location("Sahara Highway", MapType.Desert, 1, 1, 1),
            Location("Downtown Rush", MapType.City, 1.5f, 1.2f, 1.3f),
            Location("Frozen Pass", MapType.Snow, 2, 1.5f, 1.5f),
        };
        var cars = new List<Car>
        {
            Car(CarType.Mustang, "Mustang", 0, true, 6, 10, 3),
            Car(CarType.Camaro, "Camaro", 5000, false, 7, 12, 3.5f),
            Car(CarType.Lamborghini, "Lamborghini", 20000, false, 9, 15, 4),
        };
        // cars is set by field name through Ui.Set, not by direct assignment like the other
        // fields.
        Ui.Set(dm, "cars", cars);
        dm.carPrefabs = new List<CarPrefab>();
        // carPrefabs gets one entry per car, in the same order and carrying only the type, and
        // RaceAssets.Fill later gives each entry its top-view prefab.
        foreach (Car c in cars) dm.carPrefabs.Add(new CarPrefab { type = c.CarType });
        // These lists must exist before the asset builders run, because RaceAssets.Fill adds to
        // them rather than creating them.
        dm.normalCars = new List<CarPrefab>();
        dm.coinPrefabs = new List<GameObject>();
        dm.speedUpPrefabs = new List<GameObject>();
        dm.powerUpPrefabs = new List<GameObject>();
        dm.tutorialLines = new List<string>
        {
            "Swipe left or right to change lanes.",
            "Pass checkpoints before the timer runs out.",
            "Collect three bolts for a speed-up.",
            "Upgrade your car in the garage.",
        };
        dm.tips = new List<string>
        {
            "Near misses fill the strife bar and boost you.",
            "A shield clears the cars it meets.",
            "Magnets pull coins toward you.",
            "Boosters double your coins and XP.",
        };
        // The builders are called last, after every list and location is in place.
        CarsSelectionAssets.Fill(dm);
        RaceAssets.Fill(dm);
    }

    static Location Location(string name, MapType type, float coins, float checkpoints, float cars)
    {
        // Each location creates its own road textures and an empty roadItemsPrefabs list, which
        // RaceAssets.Fill fills later.
        return new Location
        {
            name = name, mapType = type, coinsFactor = coins, checkpoointFactor = checkpoints, carsFactor = cars,
            mapData = new MapData
            {
                roadTexture = new Texture2D(64, 64), roadTextureEndCap = new Texture2D(64, 64),
                roadItemsPrefabs = new List<GameObject>(),
                roadItemsSpawnStats = new SpawnStats { minSpawnDistance = 3, maxSpawnDistance = 8, maxSpawnAllowed = 12 },
            },
        };
    }

    static Car Car(CarType type, string name, int price, bool unlocked, float accel, float speed, float handling)
    {
        // Each stat's top value is scaled from its base: the Mustang's acceleration of 6 rises to
        // 9.6 (× 1.6), its speed of 10 to 15 (× 1.5) and its handling of 3 to 4.8.
        return new Car
        {
            CarType = type, name = name, priceInCoins = price, isUnlocked = unlocked, skidFactor = 0.3f,
            Acceleration = Stat(StatType.Acceleration, accel, accel * 1.6f, 300, 3000),
            MaxSpeed = Stat(StatType.MaxSpeed, speed, speed * 1.5f, 400, 4000),
            Handling = Stat(StatType.Handling, handling, handling * 1.6f, 250, 2500),
        };
    }

    static Stat Stat(StatType type, float min, float max, float minPrice, float maxPrice)
    {
        // Every stat has 5 levels, with values bounded by min and max and prices by minPrice and
        // maxPrice.
        return new Stat { type = type, levelsCount = 5, maxLevel = 5, minValue = min, maxValue = max, minPrice = minPrice, maxPrice = maxPrice };
    }
}
