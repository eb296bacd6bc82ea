/*
 * Central store for game data. It holds inspector-configured locations, prefab lists and tuning
 * values. It also lazily loads the player's Progress and the car list from files under
 * Application.persistentDataPath. The first read of Progress imports the save, or creates a fresh
 * one, and applies the saved sound and music volumes. The first read of Cars imports the cars
 * file, or falls back to the inspector list and writes that list out. Both saves are JSON,
 * Base64-encoded, with a one-letter marker appended ('A' for progress, 'B' for cars), and import
 * checks that marker before decoding.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[Serializable]
public class DataManager : ManagerPersistent<DataManager>
{
    [Header("XP")]
    public int maxXP;
    public int maxXPLevel;

    [Header("Data")]
    public DefaultLocation defaultLocation;
    public List<Location> locations;

    [Header("Prefabs")]
    public List<CarPrefab> carPrefabs;
    public List<GameObject> coinPrefabs;
    public List<GameObject> speedUpPrefabs;
    public List<GameObject> powerUpPrefabs;
    public List<CarPrefab> normalCars;
    public GameObject gemPrefab;

    [Header("Tutorial Lines")]
    public List<string> tutorialLines;
    public List<string> tips;

    /// <summary>
    /// Stays null until the Progress getter first runs; ExportProgress serializes this field
    /// directly, not the property.
    /// </summary>
    private Progress _progress;
    private List<Car> _cars;

    [Header("Cars")]
    [SerializeField]
    List<Car> cars = new List<Car>();

    public List<GameObject> normalCarsPrefabs = new List<GameObject>();

    [Header("Jsons")]
    public string dataJsonFilename = "DataManager.dat";
    public string carsJsonFilename = "Cars.dat";
    public string progressJsonFilename = "Progress.json";

    [Header("Other")]
    public int minCoinsForExtreTime = 25;
    public float secondsToRechargeEnery = 100;
    public int noOfCoinsRewardForAds = 200;

    public float distanceFactor = 2;

    public SpawnStats CurrentCarsSpawnStats
    {
        // Hands the current location's carsFactor to the default car spawn stats. CurrentLocation
        // returns null for an out-of-range index, so a valid location index is required here.
        get {   return defaultLocation.carsSpawnStats.GetAFactor(CurrentLocation.carsFactor);      }
    }

    public CheckPointData CurrentCheckPointData
    {
        get
        {
            return defaultLocation.checkPointData.GetAFactor(CurrentLocation.checkpoointFactor);
        }
    }
    public float CurrentCoinsFactor
    {
        get
        {
            return CurrentLocation.coinsFactor;
        }
    }

    public int CoinValue
    {
       get
        {
            // The location's coinsFactor plus the XP level, truncated: a factor of 1.5 at level 2
            // gives (int)3.5 = 3.
            return (int)(CurrentLocation.coinsFactor + XPLevel);
        }
    }

    public Progress Progress
    {
        get
        {
            // Lazy load on first access: import from disk, or create a new save, then push the
            // saved volumes to the audio system.
            if (_progress == null)
            {
                ImportProgress();
                UpdateProgress();
            }
            return _progress;
        }

        set
        {
            _progress = value;
        }
    }

    public Car CurrentCar
    {
        get
        {
            // Indexes Cars directly with the saved index, so that index must lie within the car
            // list.
            return Cars[Progress.currentCarIndex];
        }
    }

    public int CurrentCarIndex
    {
        get
        {
            return Progress.currentCarIndex;
        }
    }

    public CarPrefab GetCurrentCarPreFab
    {
        get
        {
            // Returns null when no prefab matches the current car's type.
            return carPrefabs.Find(y => y.type == CurrentCar.CarType);
        }
    }
    public Location CurrentLocation
    {
        get
        {
            // Returns null for an index outside the locations list instead of throwing.
            if (locations.Count > Progress.currentLocation && Progress.currentLocation > -1)
            {
                return locations[Progress.currentLocation];
            }
            return null;
        }
    }

    public int CurrentLocationIndex
    {
        get
        {
            return Progress.currentLocation;
        }
        set
        {
            // Any out-of-range value, including a negative one, resets the index to the first
            // location. This setter does not save; ExportProgress must be called to keep the
            // change.
            if (value > -1 && value < locations.Count)
            {
                Progress.currentLocation = value;

            }
            else
            {
                Progress.currentLocation = 0;
            }
        }
    }

    public List<Car> Cars
    {
        get
        {
            // Lazy import on first access; afterwards the same list instance is returned.
            if (_cars == null)
            {
                ImportCars();
            }
            return _cars;
        }

        set
        {
            _cars = value;
        }
    }

    public CarPrefab GetRandomNormalCarPrefab()
    {
        // Random.Range with int bounds excludes the maximum, so every element from 0 to Count-1
        // can be picked.
        return normalCars[UnityEngine.Random.Range(0, normalCars.Count)];
    }

    public GameObject GetRandomSpeedUpPrefab()
    {
        return speedUpPrefabs[UnityEngine.Random.Range(0, speedUpPrefabs.Count)];
    }

    public GameObject GetRandomPowerUpPrefab()
    {
        return powerUpPrefabs[UnityEngine.Random.Range(0, powerUpPrefabs.Count)];
    }


    public GameObject GetGemPrefab()
    {
        return gemPrefab;
    }

    public GameObject GetRandomRoadItemPrefab()
    {
        return CurrentLocation.MapData.roadItemsPrefabs[UnityEngine.Random.Range(0, CurrentLocation.MapData.roadItemsPrefabs.Count)];
    }

    public GameObject GetRandomCoinPrefab()
    {
        return coinPrefabs[UnityEngine.Random.Range(0, coinPrefabs.Count)];
    }

    public float XPRatio
    {
        get
        {
            // Assume maxXP 1000, maxXPLevel 10 and XP 250. Then the level is 2, min = 2/10*1000 =
            // 200 and max = 300. The ratio is (250-200)/(300-200) = 0.5.
            float min = XPLevel / XPMaxLevel * XPMax;
            float max = (XPLevel + 1) / XPMaxLevel * XPMax;
            return (XP - min) / (max - min);
        }

    }
    public float XPCurrMax
    {
        get
        {
            // Upper XP bound of the current level: with the numbers above, (2+1)/10*1000 = 300.
            return (XPLevel + 1) / XPMaxLevel * XPMax;

        }
    }
    public float XPLevel
    {
        get
        {
            // Level is the floor of XP's share of maxXP, scaled to maxXPLevel steps: floor(10 *
            // 250/1000) = 2.
            return Mathf.Floor((XPMaxLevel) * (XP / XPMax));
        }

    }

    public float XP
    {
        get
        {
            return Progress.xp;
        }
    }

    public float XPMaxLevel
    {
        get
        {
            return maxXPLevel;
        }
    }

    public float XPMax
    {
        get
        {
            return maxXP;
        }
    }

    public int CoinsForExtraTime(int n)
    {
        // The price doubles with each extra-time purchase n. With a base of 25 coins and
        // coinsFactor 1, n=0 costs 25 and n=2 costs 100.
        return (int)(Mathf.Pow(2, n) * minCoinsForExtreTime * CurrentLocation.coinsFactor);
    }


    public override void Init()
    {
        base.Init();
        // Appends each normal car's top-view prefab to normalCarsPrefabs after the base
        // initialization.
        for (int i = 0; i < normalCars.Count; i++)
        {
            normalCarsPrefabs.Add(normalCars[i].topViewPrefab);
        }
    }

    public void ToggleMusic()
    {
        Progress.music = !Progress.music;
        // When muted, the playlist volume is set to zero. Unmuting restores the saved musicVolume,
        // and the new flag is saved at once.
        DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume = Progress.music ? Progress.musicVolume : 0f;
        ExportProgress();
    }

    public void ToggleSound()
    {
        Progress.sound = !Progress.sound;
        // Same pattern as ToggleMusic, but for the master sound level and soundVolume.
        DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = Progress.sound ? Progress.soundVolume : 0f;
        ExportProgress();
    }

    public void ToggleTutorial()
    {
        Progress.tutorial = !Progress.tutorial;
        ExportProgress();
    }

    public void ExportProgress()
    {
        // The chain is JSON, then UTF-8 Base64, then the 'A' marker; ImportProgress undoes these
        // steps in reverse order.
        string content = JsonConvert.SerializeObject(_progress, Formatting.Indented);
        content = Base64Encode(content);
        content = content + "A";
        File.WriteAllText(Application.persistentDataPath + "/" + progressJsonFilename, content);
    }

    public void ImportProgress()
    {
       Debug.Log(Application.persistentDataPath);
        string path = Application.persistentDataPath + "/" + progressJsonFilename;
        if (File.Exists(path))
        {
            var content = File.ReadAllText(path);

            // An empty file, or one without the marker, counts as no save: a fresh Progress
            // replaces it and is written back to the same path.
            if (content.Length > 0 && content[content.Length - 1] == 'A')
            {
                content = content.Remove(content.Length - 1);
                content = Base64Decode(content);   
                _progress = JsonConvert.DeserializeObject<Progress>(content);
            }
            else
            {
                InitProgress();
                return;
            }
        }
        else
        {
            InitProgress();
            return;
        }
    }

    public void ExportCars()
    {
        string content = JsonConvert.SerializeObject(_cars, Formatting.Indented);
        content = Base64Encode(content);
        // 'B' marks a cars file, just as 'A' marks a progress save.
        content = content + "B";
        File.WriteAllText(Application.persistentDataPath + "/" + carsJsonFilename, content);
    }

    public void ImportCars()
    {
        string path = Application.persistentDataPath + "/" + carsJsonFilename;
        if (File.Exists(path))
        {
            var content = File.ReadAllText(path);
            if (content.Length > 0 && content[content.Length - 1] == 'B')
            {
                content = content.Remove(content.Length - 1);
                content = Base64Decode(content);
                // The imported list also replaces the serialized cars field, so both references
                // point to the same list.
                cars  = JsonConvert.DeserializeObject<List<Car>>(content);
                _cars = cars;
            }
            else
            {
                // With a missing or unmarked file, the inspector list becomes the live list and is
                // written out, so the next import finds a valid file.
                _cars = cars;
                ExportCars();
            }

        }
        else
        {
            _cars = cars;
            ExportCars();
        }
    }

    public void ReadJSON()
    {
        string content = File.ReadAllText(Application.persistentDataPath + "/" + dataJsonFilename);

    }

    public void ExportJSON()
    {
        // Locations are written as plain JSON, without the Base64 encoding or marker used for
        // saves.
        string content = JsonConvert.SerializeObject(locations, Formatting.Indented);
        File.WriteAllText(Application.persistentDataPath + "/" + dataJsonFilename, content);
    }

      void OnApplicationPause(bool pauseStatus)
    {
        // On pause, two local notifications are scheduled. The first fires when energy recharges,
        // if that moment is still ahead. For example, with 40 seconds since the last use and a
        // 100-second recharge, it fires in 60 seconds. The second fires 82800 seconds (23 hours)
        // later. Resuming cancels all local notifications.
        if (pauseStatus)
        {
            DateTimeOffset dt = ManagerPersistent<DataManager>.Instance.Progress.lastTimeWhenEnergyUsed.AddSeconds(secondsToRechargeEnery);
            TimeSpan timeLeft = dt.Subtract(DateTimeOffset.Now);
            if (timeLeft.TotalSeconds > 0)
            {
                SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("New Energy Point", "It's time to race again!", (int)timeLeft.TotalSeconds);
            }

            SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("Let's Race", "Let's put the pedal to the metal!", 82800);
        }
        else
        {
           SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
        }
    }

    void UpdateProgress()
    {
        // Run once after the first load, so the audio system matches the saved mute flags and
        // volumes.
        DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = Progress.sound ? Progress.soundVolume : 0f;
        DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume = Progress.music ? Progress.musicVolume : 0f;
    }

    void InitProgress()
    {
     
        // New save with Desert unlocked and no coins or gems, written at once so the file exists.
        _progress = new Progress();

        _progress.unlockedMaps.Add(MapType.Desert);
        _progress.coins = 0;
        _progress.gems = 0;

        ExportProgress();
    }

    [Header("Links")]
    public string infoLink = "http://studio.example/blog/adrenaline-racing/";
    public string gamesLink = "http://studio.example/blog/games/";

    [Header("Facebook")]
    public int facebookNoOfGems = 10;

    /// <summary>
    /// UTF-8 Base64 helpers for the save files. Convert.FromBase64String throws FormatException on
    /// text that is not valid Base64, so a marked file with a broken body fails during import.
    /// </summary>
    private static string Base64Encode(string plainText)
    {
        var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
        return System.Convert.ToBase64String(plainTextBytes);
    }

    private static string Base64Decode(string base64EncodedData)
    {
        var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
        return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
    }
}
