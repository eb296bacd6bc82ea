/*
 * Play tests for a race in the GamePlay scene, reached by OpenRace and started by Go. Static
 * helpers read the singleton managers and measure positions against the map's path: PathIndex
 * finds the nearest path point and Offset the signed distance from the road's middle. Put places
 * prefabs in chosen lanes ahead of the player's car, usually after ClearRoad has removed
 * everything spawned. Tests then advance time with Wait, capture printed sound lines with Printed,
 * and check lanes, speeds, layers, HUD text and saved progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class RaceTests : PlayTest
{
    static PlayerCarManager Pcm { get { return Manager<PlayerCarManager>.Instance; } }
    static MovingEntity Car { get { return (MovingEntity)Pcm.Car; } }
    static MapManager Map { get { return Manager<MapManager>.Instance; } }
    static TimeManager Timer { get { return Manager<TimeManager>.Instance; } }
    static float Speed(MovingEntity m) { return m.Rb2D.velocity.magnitude; }

    /// <summary>Stage card, car's Play: the race's start panel.</summary>
    static void OpenRace()
    {
        Wait(1);
        // Waiting 0.5 s after each Play lets the next scene load before its own Play is clicked.
        Click("BtnPlay");
        Wait(0.5f);
        Click("BtnPlay");
        Wait(0.5f);
        Assert.Equal("GamePlay", Engine.ActiveScene);
    }

    /// <summary>The start panel's Play, then the 3-2-1-GO.</summary>
    static void Go()
    {
        Click("BtnPlay");
        // 4.1 s takes the race past the three counts and GO, by which time the HUD is shown.
        Wait(4.1f);
    }

    /// <summary>
    /// Stops the spawning and recycles what it spawned, so only the entities a test places meet the car
    /// (it drives from the scene's start, so it soon reaches the first spawns).
    /// </summary>
    static void ClearRoad()
    {
        Manager<TrafficManager>.Instance.StopAllCoroutines();
        Wait(0.05f);
        // Traffic and collectibles alike are disabled; only the player's car is kept.
        foreach (MovingEntity m in Active<MovingEntity>()) if (m != Car) m.Disable();
    }

    /// <summary>An instance of the prefab riding LANE, AHEAD units in front of the car.</summary>
    static MovingEntity Put(GameObject prefab, int lane, float ahead)
    {
        MovingEntity m = UnityEngine.Object.Instantiate(prefab).GetComponent<MovingEntity>();
        m.PlaceOnLane(lane);
        Vector3 car = Car.transform.position;
        // Lane 2 is the middle lane. The sideways shift is (lane - 2) lane widths from the road's
        // middle, minus the car's own Offset, because the start point is the car. For example,
        // with the car 0.3 right of the middle and lane 0, the shift is -2 * laneWidth - 0.3.
        m.transform.position = car + Car.transform.up * ahead + Map.GetCrossDir(PathIndex(car)) * ((lane - 2) * Map.laneWidth - Offset(car));
        // The entity takes the car's path point, since it is placed beside the car rather than
        // spawned.
        m.CurrPointIndex = Car.CurrPointIndex;
        return m;
    }

    static int PathIndex(Vector3 p)
    {
        List<Vector3> path = Map.Path;
        // Finds the nearest path point by planar distance, sorting every index. OrderBy is stable,
        // so a tie goes to the lowest index.
        return Enumerable.Range(0, path.Count).OrderBy(i => Vector2.Distance(p, path[i])).First();
    }

    /// <summary>Signed distance from the road's middle, to the right.</summary>
    static float Offset(Vector3 p)
    {
        int i = PathIndex(p);
        // Projects the point onto the cross direction at its path point. Math.Max makes index 0
        // use point 1's direction.
        return Vector3.Dot(p - Map.Path[i], Map.GetCrossDir(Math.Max(1, i)));
    }

    static List<T> Active<T>() where T : Component
    {
        // Keeps the objects that are active in the hierarchy and carry a T, taking one component
        // from each.
        return Engine.Hierarchy().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
    }

    static List<Vector3> Road(string patch)
    {
        // Reads a non-public instance field of the MapGenerator by name through reflection. If
        // that field is renamed, GetField returns null and the call throws.
        return ((RoadPatch)typeof(MapGenerator).GetField(patch, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager<MapGenerator>.Instance)).line.points3;
    }

    [Fact]
    public void RaceShowsTheCurrentUpgradedCarInTheMiddleLaneOnALeapfroggingRoadOverGroundTilesWithRecycledRoadItems()
    {
        // The second car is unlocked, its max speed set to level index 2, and made current. The
        // race must therefore build the car from its upgraded levels, above the base level.
        Data.Cars[1].IsUnlocked = true;
        Data.Cars[1].MaxSpeed.CurrentLevelIndex = 2;
        Data.Progress.currentCarIndex = 1;
        OpenRace();
        Assert.Equal(Data.Cars[1].Acceleration.CurrentLevel.value, Car.Acceleration);
        Assert.Equal(Data.Cars[1].MaxSpeed.CurrentLevel.value, Car.MaxSpeed);
        Assert.True(Car.MaxSpeed > Data.Cars[1].MaxSpeed.BaseLevel.value);
        // Lane indices run from 0 to 4 with 2 in the middle, and the car starts on the road's
        // middle line.
        Assert.Equal(2, Pcm.CurrenLaneIndex);
        Assert.Equal(0, Offset(Car.transform.position), 1);
        Assert.True(Shown("BtnPlay") && Shown("TxtBoosters") && !Shown("HUD"));
        Assert.All(new[] { "Shield", "Time", "XP", "Coins", "SpeedUp" }, b => Assert.True(Shown("BtnBuyBooster" + b)));
        Go();
        Wait(8);
        // Maps the points of both road patches to their nearest path indices. The car's point must
        // be among them and the farthest must lie more than 8 points ahead, so one patch is laid
        // ahead while the car drives on the other.
        List<int> road = Road("_roadOne").Concat(Road("_roadTwo")).Select(PathIndex).ToList();
        Assert.Contains(Car.CurrPointIndex, road);
        Assert.True(road.Max() > Car.CurrPointIndex + 8, "no road drawn ahead");
        Rect screen = Utils.ScreenToWorldRect;
        // Each screen corner needs a desert tile within 2 units on both axes.
        List<Vector3> tiles = Engine.Hierarchy().Where(g => g.activeInHierarchy && g.name == "TileDesert(Clone)").Select(g => g.transform.position).ToList();
        foreach (Vector2 corner in new[] { new Vector2(screen.xMin, screen.yMin), new Vector2(screen.xMax, screen.yMax), new Vector2(screen.xMin, screen.yMax), new Vector2(screen.xMax, screen.yMin) })
            Assert.Contains(tiles, t => Mathf.Abs(t.x - corner.x) <= 2 && Mathf.Abs(t.y - corner.y) <= 2);
        List<RoadItem> items = Active<RoadItem>();
        // Road items stand 3.5 to 6.5 from the middle on either side. None lags more than 9 points
        // behind the car, so passed items have been recycled, and at least one is more than 5
        // points ahead.
        Assert.All(items, i => Assert.InRange(Math.Abs(Offset(i.transform.position)), 3.5f, 6.5f));
        Assert.All(items, i => Assert.True(PathIndex(i.transform.position) >= Car.CurrPointIndex - 9, "a road item left behind"));
        Assert.Contains(items, i => PathIndex(i.transform.position) > Car.CurrPointIndex + 5);
    }

    [Fact]
    public void BoostersCheckThePriceInTheirCurrencyShowInfoAndTheFreeVideoGrantsShieldThenSpeedUp()
    {
        // With 300 coins and 5 gems, the Shield is refused, the Time booster is bought, and the XP
        // booster, priced in gems, is refused; each refusal window is closed by its cancel.
        CoinsManager.Instance.Coins = 300;
        GemsManager.Instance.Gems = 5;
        OpenRace();
        Assert.Equal("300", Text("TxtBoosterShieldPrice"));
        Click("BtnBuyBoosterShield");
        Assert.True(Shown("NotEnoughCoinsWindow") && !Shown("TxtBoosterShieldOwned"));
        Click("BtnNotEnoughCoinsCancel");
        Click("BtnBuyBoosterTime");
        Assert.True(Shown("TxtBoosterTimeOwned") && !Shown("BtnBuyBoosterTime"));
        Click("BtnBuyBoosterXP");
        Assert.True(Shown("NotEnoughGemsWindow") && !Shown("TxtBoosterXPOwned"));
        Click("BtnNotEnoughGemsCancel");
        GameObject panel = Host.Find("StartPanel");
        // Toggling the start panel runs its disable and enable again, and the info tap must still
        // push exactly one InfoPanel.
        panel.SetActive(false);
        panel.SetActive(true);
        Click("BtnInfoBoosterCoins");
        Assert.Equal("Double coins for this race.", Text("TxtInfo"));
        Assert.Single(PanelManager.Instance._objectsStack, o => o is InfoPanel); // one tap, one info panel after the panel came back
        Click("BtnInfoClose");
        Assert.False(Shown("InfoWindow"));
        Wait(0.1f); // the ad fetched at launch has loaded
        // Each free video grants the next booster in turn, Shield first. The second tap, 2.1 s
        // later, grants SpeedUp.
        Click("BtnFreeBoosters");
        Assert.True(Shown("TxtBoosterShieldOwned") && !Shown("TxtBoosterSpeedUpOwned"));
        Wait(2.1f);
        Click("BtnFreeBoosters");
        Assert.True(Shown("TxtBoosterSpeedUpOwned"));
    }

    [Fact]
    public void BoughtBoostersRaiseTheShieldFireTheSpeedUpAndAddASecondPerCheckpointAtTheStart()
    {
        CoinsManager.Instance.Coins = 1000;
        OpenRace();
        Click("BtnBuyBoosterShield");
        Click("BtnBuyBoosterSpeedUp");
        Click("BtnBuyBoosterTime");
        Go();
        // The Time booster turns the 20 s a race starts with (see the next test) into 21.
        Assert.Equal("21", Text("TxtTime"));
        Wait(0.3f);
        // 0.3 s after GO, the shield and the speed-up are both on. The car sits on the Invisible
        // layer, and its max speed is 1.5 times its current level's value.
        Assert.True(Shown("ShieldParticles") && Shown("TxtSpeedUp"));
        Assert.Equal(LayerMask.NameToLayer("Invisible"), Car.gameObject.layer);
        Assert.Equal(1.5f * Data.CurrentCar.MaxSpeed.CurrentLevel.value, Car.MaxSpeed, 3);
    }

    [Fact]
    public void PlayCountsDownThenUsesEnergyShowsTheHudStartsTheTimerAndSpawnsAheadOffScreenInRandomLanes()
    {
        OpenRace();
        string ticks = Printed(() =>
        {
            // Each count label is checked and then a second waited, so the counts and GO take
            // about 3 s after the 0.05 s start.
            Click("BtnPlay");
            Wait(0.05f);
            foreach (string n in new[] { "TxtCount3", "TxtCount2", "TxtCount1" }) { Assert.True(Shown(n), n); Wait(1); }
            Assert.True(Shown("TxtGo"));
        });
        // Each line containing play Tick ends with the sound name, which is taken after the last
        // space. There is one tick per count and a TickHigh again for GO.
        Assert.Equal(new[] { "TickLow", "TickMed", "TickHigh", "TickHigh" }, ticks.Split('\n').Where(l => l.Contains("play Tick")).Select(l => l.Substring(l.LastIndexOf(' ') + 1)));
        Assert.False(Shown("HUD"));
        // Energy is spent only after GO: it is still 5 at GO and 4 a second later, when the HUD
        // and the 20-second timer appear.
        Assert.Equal(5, Data.Progress.energyLevel);
        Wait(1);
        Assert.Equal(4, Data.Progress.energyLevel);
        Assert.True(Shown("HUD"));
        Assert.Equal("20", Text("TxtTime"));
        Rect screen = Utils.ScreenToWorldRect;
        List<MovingEntity> spawned = Active<MovingEntity>().Where(m => m != Car).ToList();
        Assert.Contains(spawned, m => m is CarTrafficSimulator);
        Assert.Contains(spawned, m => m.GetComponent<CoinHandler>() != null);
        // Every spawn sits on a later path point than the car and outside the visible world rect.
        Assert.All(spawned, m => Assert.True(m.CurrPointIndex > Car.CurrPointIndex && !screen.Contains(Map.Path[m.CurrPointIndex]), m.name + " spawned on screen"));
        var coinLanes = new HashSet<float>();
        var pickupLanes = new HashSet<float>();
        for (int i = 0; i < 12; i++)
        {
            Wait(1);
            // i == 2 comes three seconds after the HUD check, so the timer has gone from 20 to 17.
            if (i == 2) Assert.Equal("17", Text("TxtTime"));
            // Over 12 s this collects the lane index of every coin and every other collectible
            // seen. Each kind must turn up in at least three different lanes.
            foreach (CollectibleHandler c in Active<CollectibleHandler>()) (c is CoinHandler ? coinLanes : pickupLanes).Add(c.GetComponent<MovingEntity>().CurrentLaneIndex);
        }
        Assert.True(coinLanes.Count >= 3 && pickupLanes.Count >= 3, "coins in lanes " + string.Join(",", coinLanes) + ", pickups in " + string.Join(",", pickupLanes));
        // Nothing, the car included, lags more than 9 points behind, and something other than the
        // car is still ahead.
        Assert.All(Active<MovingEntity>(), m => Assert.True(m.CurrPointIndex >= Car.CurrPointIndex - 9, m.name + " left behind"));
        Assert.Contains(Active<MovingEntity>(), m => m != Car && m.CurrPointIndex > Car.CurrPointIndex);
    }

    [Fact]
    public void SwipesMoveTheCarOneLaneUpToTheOuterLanesAlongTheWindingRoadWithTheCameraFollowing()
    {
        OpenRace();
        Go();
        // A true swipe moves one lane toward 0 and a false one toward 4. Extra swipes stop at the
        // outer lanes.
        Host.Swipe(true);
        Assert.Equal(1, Pcm.CurrenLaneIndex);
        Host.Swipe(true);
        Host.Swipe(true);
        Assert.Equal(0, Pcm.CurrenLaneIndex);
        for (int i = 0; i < 5; i++) Host.Swipe(false);
        Assert.Equal(4, Pcm.CurrenLaneIndex);
        // Three seconds let the car settle in lane 4. Eight samples taken 0.25 s apart must stay
        // 0.6 to 3.6 right of the middle and average over 1.2, while the road turns by more than
        // 20 degrees.
        Wait(3);
        var offsets = new List<float>();
        Vector3 dir = Map.GetDir(Car.CurrPointIndex);
        for (int i = 0; i < 8; i++) { Wait(0.25f); offsets.Add(Offset(Car.transform.position)); }
        Assert.All(offsets, o => Assert.InRange(o, 0.6f, 3.6f));
        Assert.True(offsets.Average() > 1.2f);
        Assert.True(Vector2.Angle(dir, Map.GetDir(Car.CurrPointIndex)) > 20, "the road has not turned");
        // The camera follows the car's x to two decimals and keeps the car on screen.
        Assert.Equal(Car.transform.position.x, Camera.main.transform.position.x, 2);
        Assert.True(Utils.ScreenToWorldRect.Contains(Car.transform.position));
        // With lane snapping off, one swipe from lane 4 moves the car only 0.1, to 3.9.
        Pcm.snapToLanes = false;
        Host.Swipe(true);
        Assert.Equal(3.9f, Pcm.CurrenLaneIndex, 3);
    }

    [Fact]
    public void ACoinAddsItsValueToCoinsAndTallyAGemAddsOneAndAMagnetPullsCoinsFromOtherLanes()
    {
        Data.Progress.xp = 250; // XP level 2: a coin is worth 1 + 2
        OpenRace();
        Go();
        ClearRoad();
        int coins = CoinsManager.Instance.Coins, gems = GemsManager.Instance.Gems;
        // The car meets the gem in its own lane but misses the coin two lanes to the left: gems go
        // up by 1 and race coins stay at 0.
        Put(Data.gemPrefab, 2, 0.5f);
        Put(Data.coinPrefabs[0], 0, 2);
        Wait(1);
        Assert.Equal(gems + 1, GemsManager.Instance.Gems);
        Assert.Equal("0", Text("TxtRaceCoins"));
        Put(Data.coinPrefabs[0], 1, 8); // the next lane: at full speed the pull brings it in before the car passes
        // The magnet in the car's lane pulls in the lane-1 coin, so race coins and the wallet both
        // rise by 3.
        Put(Data.powerUpPrefabs.Single(p => p.name == "MagnetPickup"), 2, 0.5f);
        Wait(2);
        Assert.Equal("3", Text("TxtRaceCoins"));
        Assert.Equal(coins + 3, CoinsManager.Instance.Coins);
    }

    [Fact]
    public void ThreeBoltsGiveASpeedUpThatClearsTrafficAndBlinksTheCamera()
    {
        OpenRace();
        Go();
        ClearRoad();
        Put(Data.speedUpPrefabs[0], 2, 0.5f);
        Wait(0.5f);
        // One bolt lights one icon. The third bolt starts the speed-up and clears the icons.
        Assert.True(Shown("IconBolt1") && !Shown("IconBolt2"));
        Put(Data.speedUpPrefabs[0], 2, 0.5f);
        Put(Data.speedUpPrefabs[0], 2, 1);
        Wait(0.5f);
        Assert.True(Shown("TxtSpeedUp") && !Shown("IconBolt1"));
        Assert.Equal(LayerMask.NameToLayer("Invisible"), Car.gameObject.layer);
        Assert.Equal(1.5f * Data.CurrentCar.MaxSpeed.CurrentLevel.value, Car.MaxSpeed, 3);
        // A traffic car 4 ahead in the car's lane must end up at least five lanes from lane 2, and
        // no Crash sound may play.
        MovingEntity traffic = Put(Data.normalCars[0].topViewPrefab, 2, 4);
        bool blinked = false;
        // 100 waits of 0.05 s span 5 s. The effects camera must hide at least once and be back by
        // the end, when the layer and max speed are restored.
        string sounds = Printed(() => { for (int i = 0; i < 100; i++) { Wait(0.05f); blinked |= !Shown("EffectsCamera"); } });
        Assert.True(Math.Abs(traffic.CurrentLaneIndex - 2) >= 5, "the traffic car was not cleared");
        Assert.DoesNotContain("play Crash", sounds);
        Assert.True(blinked && Shown("EffectsCamera"));
        Assert.Equal(LayerMask.NameToLayer("PlayerCar"), Car.gameObject.layer);
        Assert.Equal(Data.CurrentCar.MaxSpeed.CurrentLevel.value, Car.MaxSpeed);
    }

    [Fact]
    public void AShieldHidesTheCarFromTrafficForItsDurationAndClearsTheCarsItMeets()
    {
        OpenRace();
        Go();
        Wait(3);
        Put(Data.powerUpPrefabs.Single(p => p.name == "ShieldPickup"), 2, 0.5f);
        Wait(0.5f);
        Assert.True(Shown("TxtShieldUp") && Shown("ShieldParticles"));
        Assert.Equal(LayerMask.NameToLayer("Invisible"), Car.gameObject.layer);
        // The shield has put the car on the Invisible layer, so a traffic car 2.5 ahead is cleared
        // without a crash.
        MovingEntity traffic = Put(Data.normalCars[0].topViewPrefab, 2, 2.5f);
        string sounds = Printed(() => Wait(1));
        Assert.True(Math.Abs(traffic.CurrentLaneIndex - 2) >= 5, "the traffic car was not cleared");
        Assert.DoesNotContain("play Crash", sounds);
        // 4.8 s after the traffic car was placed, the shield has ended: the layer is back to
        // PlayerCar and the particles are gone.
        Wait(3.8f);
        Assert.Equal(LayerMask.NameToLayer("PlayerCar"), Car.gameObject.layer);
        Assert.False(Shown("ShieldParticles"));
    }

    [Fact]
    public void AStrifeOrAShieldEndingDuringASpeedUpLeavesItsBoostAndInvisibility()
    {
        OpenRace();
        Go();
        ClearRoad();
        // A traffic car 4 ahead starts strife, and the shield picked up 0.5 ahead then clears it.
        // Three bolts start a speed-up while both are still running.
        Put(Data.normalCars[0].topViewPrefab, 2, 4);
        Wait(0.2f);
        Assert.True(Shown("StrifeBar"));
        Put(Data.powerUpPrefabs.Single(p => p.name == "ShieldPickup"), 2, 0.5f);
        Wait(1);
        foreach (float ahead in new[] { 0.5f, 0.5f, 1 }) Put(Data.speedUpPrefabs[0], 2, ahead);
        Wait(3.5f); // the strife has timed out, the speed-up goes on
        Assert.False(Shown("StrifeCombo"));
        Assert.Equal(1.5f * Data.CurrentCar.MaxSpeed.CurrentLevel.value, Car.MaxSpeed, 3);
        Wait(1); // the shield has ended, the speed-up goes on
        Assert.False(Shown("ShieldParticles"));
        // Once the shield has ended, the car stays invisible through the speed-up, which ends 1.2
        // s later.
        Assert.Equal(LayerMask.NameToLayer("Invisible"), Car.gameObject.layer);
        Wait(1.2f);
        Assert.Equal(LayerMask.NameToLayer("PlayerCar"), Car.gameObject.layer);
        Assert.Equal(Data.CurrentCar.MaxSpeed.CurrentLevel.value, Car.MaxSpeed);
    }

    [Fact]
    public void TrafficKeepsItsLaneSlowerThanThePlayerAndBrakesBehindAnotherCar()
    {
        OpenRace();
        Go();
        Wait(3);
        // Two cars run in lane 0, 3 apart. The one behind must brake below the speed of the one
        // ahead, which in turn is slower than the player; both stay 1.8 to 3 left of the middle.
        MovingEntity front = Put(Data.normalCars[0].topViewPrefab, 0, 6), back = Put(Data.normalCars[0].topViewPrefab, 0, 3);
        Wait(1);
        Assert.True(Speed(back) < Speed(front) - 1, "the car behind did not brake");
        Assert.True(Speed(front) < Speed(Car) - 1, "traffic as fast as the player");
        Assert.InRange(Offset(front.transform.position), -3f, -1.8f);
        Assert.InRange(Offset(back.transform.position), -3f, -1.8f);
    }

    [Fact]
    public void ANearMissStartsStrifeAndAHitCrashesThePlayerAndKnocksTheTrafficCarIntoAnotherLane()
    {
        OpenRace();
        Go();
        Wait(3);
        // Traffic 4 ahead in the car's lane: within 0.1 s the near miss starts strife at combo 1,
        // and the max speed is still 15.
        MovingEntity traffic = Put(Data.normalCars[0].topViewPrefab, 2, 4);
        Wait(0.1f);
        Assert.True(Shown("StrifeBar"));
        Assert.Equal("1", Text("TxtStrifeCombo"));
        Assert.Equal(15, Car.MaxSpeed);
        float speed = Speed(Car);
        // Within the next second the car hits the traffic car. The Crash sound plays, the player's
        // speed drops by more than 2, the traffic car is knocked out of lane 2 and the strife
        // combo ends.
        string sounds = Printed(() => Wait(1));
        Assert.Contains("play Crash", sounds);
        Assert.True(Speed(Car) < speed - 2, "the crash did not slow the player");
        Assert.NotEqual(2, traffic.CurrentLaneIndex);
        Assert.False(Shown("StrifeCombo"));
    }

    [Fact]
    public void TheDistanceBarFillsTowardTheCheckpointWhichAddsTimeShowsTheNoticeAndMovesTheMarkers()
    {
        OpenRace();
        Go();
        Wait(2.5f);
        Func<float> bar = () => Host.Find("DistanceBar").GetComponent<tk2dClippedSprite>().ClipRect.width;
        Func<int, Vector3> marker = k => Host.Find("CheckpointMarker(Clone)#" + k).transform.position;
        float filled = bar();
        Vector3 next = marker(2);
        // Marker 1 is more than 10 units from the car and marker 2 more than 40. The distance text
        // is Map.Distance times distanceFactor, truncated to an int.
        Assert.True(Vector2.Distance(marker(1), Car.transform.position) > 10 && Vector2.Distance(next, Car.transform.position) > 40);
        Assert.Equal(((int)(Map.Distance * Data.distanceFactor)).ToString(), Text("TxtDistance"));
        Wait(0.5f);
        Assert.True(bar() > filled);
        Assert.Equal(((int)(Map.Distance * Data.distanceFactor)).ToString(), Text("TxtDistance"));
        Map.CurrentcheckpointLenght = Car.CurrPointIndex - Map.CurrCheckpointIndex + 3; // the next checkpoint 3 points ahead
        float time = Timer.TimeLeft;
        // The car reaches the moved checkpoint within 0.5 s, which plays CheckpointReached and
        // shows the notice.
        string sound = Printed(() => Wait(0.5f));
        Assert.Contains("play CheckpointReached", sound);
        Assert.True(Shown("TxtCheckpoint"));
        // A net gain of 9.5 after 0.5 s means about 10 s were added. The bar empties, marker 1
        // moves to the car and marker 2 moves on.
        Assert.Equal(time + 9.5f, Timer.TimeLeft, 1);
        Assert.True(bar() < 0.1f);
        Assert.True(Vector2.Distance(marker(1), Car.transform.position) < 4 && Vector2.Distance(marker(2), next) > 2);
        // Starting from 3.5 s, there is no warning at 3.1 after 0.4 s, but one by 2.9 after 0.2 s
        // more, when the truncated display reads 2.
        Timer.TimeLeft = 3.5f;
        sound = Printed(() => Wait(0.4f));
        Assert.DoesNotContain("TimeIsRunningOut", sound);
        sound = Printed(() => Wait(0.2f));
        Assert.Contains("play TimeIsRunningOut", sound);
        Assert.Equal("2", Text("TxtTime"));
    }

    [Fact]
    public void PauseButtonAndEscapeFreezeTheRaceAndMuteItContinueResumesAndHomeGoesToCarsSelection()
    {
        OpenRace();
        Go();
        Wait(1);
        Click("BtnPause");
        // The bus name is EngineLoop followed by this car's name. Pausing mutes that bus and sets
        // timeScale to 0, so after a second the car has not moved.
        GroupBus engine = MasterAudio.GrabBusByName("EngineLoop" + Car.name);
        Vector3 at = Car.transform.position;
        float time = Timer.TimeLeft;
        Wait(1);
        Assert.True(Shown("PauseWindow") && !Shown("HUD") && engine.isMuted);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(at, Car.transform.position);
        Click("BtnContinue");
        Assert.True(!Shown("PauseWindow") && Shown("HUD") && !engine.isMuted);
        // The timer stopped with the game, so its truncated value matches the one taken at the
        // pause.
        Assert.Equal(((int)time).ToString(), Text("TxtTime"));
        Wait(0.5f);
        Assert.NotEqual(at, Car.transform.position);
        // Escape pauses the race too. Home leaves for CarsSelection and sets timeScale back to 1.
        Escape();
        Assert.True(Shown("PauseWindow"));
        Assert.Equal(0, Time.timeScale);
        Click("BtnHome");
        Wait(0.1f);
        Assert.Equal("CarsSelection", Engine.ActiveScene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartReloadsTheRaceWhileEnergyIsLeftAndEscapeBeforeTheStartGoesBackToCarsSelection()
    {
        // Two energy points: the first Go spends one and the restarted race's Go spends the other,
        // leaving 0.
        Data.Progress.energyLevel = 2;
        Data.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now;
        OpenRace();
        Go();
        Escape();
        // Restart reloads the race to its start panel with timeScale back at 1.
        Click("BtnRestart");
        Wait(0.1f);
        Assert.True(Shown("StartPanel") && !Shown("HUD"));
        Assert.Equal(1, Time.timeScale);
        Go();
        Assert.Equal(0, Data.Progress.energyLevel);
        Escape();
        // At 0 energy, Restart shows NotEnoughEnergyWindow over the pause window and stays in
        // GamePlay.
        Click("BtnRestart");
        Assert.True(Shown("NotEnoughEnergyWindow") && Shown("PauseWindow"));
        Assert.Equal("GamePlay", Engine.ActiveScene);
        // With a point given back, cancel and then Restart succeeds, and Escape on the start panel
        // returns to CarsSelection.
        Data.Progress.energyLevel = 1;
        Click("BtnNotEnoughEnergyCancel");
        Click("BtnRestart");
        Wait(0.1f);
        Escape();
        Wait(0.1f);
        Assert.Equal("CarsSelection", Engine.ActiveScene);
    }

    [Fact]
    public void TimeOutCutsTheGasSavesTheRaceAndOffersMoreTimeForCoinsAtADoublingPriceOrForAVideo()
    {
        CoinsManager.Instance.Coins = 100;
        OpenRace();
        Go();
        Wait(2);
        Timer.TimeLeft = 0.05f;
        Wait(0.1f);
        // After the time runs out the gas is cut. The car slows for about 2 s at timeScale 1, then
        // the game stops and shows the time-out notice.
        float speed = Speed(Car);
        Wait(1.5f);
        Assert.True(Speed(Car) < speed - 1, "the gas was not cut");
        Assert.Equal(1, Time.timeScale);
        Wait(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("TxtTimeOut"));
        // This first race's results are saved: last distance equals best distance, no coins, and
        // XP equal to the whole Distance units, added to the starting 0. The distance is also
        // submitted as a score.
        Progress saved = Saved();
        Assert.Equal((int)(Map.Distance * Data.distanceFactor), saved.lastDistance);
        Assert.Equal(saved.lastDistance, saved.bestDistance);
        Assert.Equal(0, saved.lastCoins);
        Assert.Equal((int)Map.Distance, saved.lastXP);
        Assert.Equal(saved.lastXP, saved.xp);
        Assert.Contains(saved.lastDistance, GooglePlayManager.Instance.SubmittedScores.Values);
        Wait(2.2f);
        Assert.True(Shown("ContinueRaceWindow"));
        // The first extra 10 s cost 25 coins. Confirming the dialog resumes the race with 9 or 10
        // s shown.
        Assert.Equal("+10\"", Text("TxtExtraTime"));
        Assert.Equal("25", Text("TxtContinueCoins"));
        Click("BtnContinueCoins");
        Assert.Contains("25 coins", AndroidDialog.Current.Message);
        Host.Dialog(true);
        Assert.True(!Shown("ContinueRaceWindow") && Shown("HUD"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains(Text("TxtTime"), new[] { "9", "10" });
        Timer.TimeLeft = 0.05f;
        Wait(4.4f);
        // The second offer costs twice as much, 50 coins. The video option resumes the race
        // without coins.
        Assert.Equal("50", Text("TxtContinueCoins"));
        saved = Saved();
        Assert.Equal(saved.lastXP, saved.xp); // the second time-out credits only the XP won since the first
        Click("BtnContinueVideo");
        Assert.True(!Shown("ContinueRaceWindow") && Shown("HUD"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheCoinsShopOpenedAtATimeOutWithTooFewCoinsSlidesInWhileTheRaceStaysPausedAndBackTakesItOffTheEscapeStack()
    {
        CoinsManager.Instance.Coins = 0;
        OpenRace();
        Go();
        Timer.TimeLeft = 0.05f;
        Wait(4.4f);
        // With 0 coins the confirmed purchase cannot be paid, so the coins shop opens. It slides
        // to its camera's centre while timeScale stays 0, and it sits on top of the PanelManager
        // stack.
        Click("BtnContinueCoins");
        Host.Dialog(true);
        Wait(1);
        ShopPanel shop = Host.Find("CoinsShop").GetComponent<ShopPanel>();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Utils.SpecificCameraToWorldRect(shop.theCamera).center.y, shop.panel.transform.position.y, 2);
        Assert.Same(shop, PanelManager.Instance.LastObject());
        // Back hides the shop and its black screen and removes the shop from the stack, so Escape
        // no longer reaches it.
        Click("BtnCoinsShopBack");
        Wait(1);
        Assert.False(Shown("CoinsShopPanel") || Shown("CoinsShopBlackScreen"));
        Assert.DoesNotContain(shop, PanelManager.Instance._objectsStack);
    }

    [Fact]
    public void BackHalvesTheWaitThenEndRaceShowsTheRaceWithDoubledCoinsAndXPAndSharesAndGoesBack()
    {
        int logins = 0;
        SPFacebook.OnAuthCompleteAction += r => logins++;
        Data.Progress.xp = 250; // XP level 2: a coin is worth 3
        Data.Progress.bestDistance = 5000;
        Data.Progress.gems = 20;
        OpenRace();
        // 20 gems buy the XP and Coins boosters. The one coin collected counts 3 and is doubled to
        // 6 in the wallet, and the XP credit is doubled too.
        Click("BtnBuyBoosterXP");
        Click("BtnBuyBoosterCoins");
        Go();
        int coins = CoinsManager.Instance.Coins;
        Put(Data.coinPrefabs[0], 2, 0.5f);
        Wait(0.5f);
        Timer.TimeLeft = 0.05f;
        Wait(2.2f);
        Progress p = Data.Progress;
        Assert.Equal(coins + 3 + 3, CoinsManager.Instance.Coins);
        Assert.Equal(250 + 2 * p.lastXP, p.xp);
        Wait(2.2f);
        // After Back from the continue window, the scene is still GamePlay at 1.5 s and EndRace by
        // 2.6 s.
        Click("BtnContinueBack");
        Wait(1.5f);
        Assert.Equal("GamePlay", Engine.ActiveScene);
        Wait(1.1f);
        Assert.Equal("EndRace", Engine.ActiveScene);
        Assert.Equal(p.lastDistance.ToString(), Text("TxtLastDistance"));
        // The results show the race's 3 coins, not the doubled 6, and the best distance stays at
        // the earlier 5000. The boosted labels mark both doublings.
        Assert.Equal("3", Text("TxtLastCoins"));
        Assert.Equal(p.lastXP.ToString(), Text("TxtLastXP"));
        Assert.Equal("5000", Text("TxtBestDistance"));
        Assert.Equal(((int)Data.XPLevel).ToString(), Text("TxtXPLevel"));
        Assert.Equal(p.xp + "/" + Data.XPCurrMax, Text("TxtXPProgress"));
        Assert.Equal(Data.XPRatio, Host.Find("XPBarFill").GetComponent<tk2dClippedSprite>().ClipRect.width, 3);
        Assert.True(Shown("TxtCoinsBoosted") && Shown("TxtXPBoosted"));
        // Sharing asks Facebook to sign in, and Escape then returns to CarsSelection.
        Click("BtnShareFacebook");
        Assert.Equal(1, logins);
        Escape();
        Wait(0.1f);
        Assert.Equal("CarsSelection", Engine.ActiveScene);
    }
}
