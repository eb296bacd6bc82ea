/*
 * Builds the race scene in code, in a fixed order. It sets up the cameras and finds the UI camera,
 * then creates the managers' parent, the HUD, the start, pause, continue and info panels, and
 * finally the map containers with five lanes and the managers that drive them. PowerUpsManager is
 * created first because StartPanel fills in its booster entries, and Hud returns the pause button
 * through an out parameter so that the PausePanel can use it. Mask turns each layer name into the
 * bit used by the masks given to MapManager and TrafficManager. Prefabs come from RaceAssets'
 * static fields, which RaceAssets.Fill sets in the Loading scene, so that must run first.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// The race: cameras, the HUD, the start panel with the boosters and the race panels, the map's
/// containers and lanes, and the race managers. The HUD's components are added before MapManager so
/// that their Start runs before MapManager's Start hides the HUD.
/// </summary>
public static class GamePlayScene
{
    public static void Build()
    {
        // Ui.Cameras returns the main camera, and both it and the effects camera use an
        // orthographic size of 6, which is a view 12 units high.
        Camera main = Ui.Cameras();
        main.orthographicSize = 6;
        main.gameObject.AddComponent<FollowPlayerCar>();
        Camera effects = Ui.Go("EffectsCamera", main.gameObject).AddComponent<Camera>();
        effects.orthographicSize = 6;
        // The star-dust particles are a child of the main camera, so they move with it.
        Ui.Go("StarDust", main.gameObject).AddComponent<ParticleSystem>().gameObject.AddComponent<SpeedUpStarDust>();
        // This relies on an enabled camera tagged UICamera; Camera.allCameras lists only enabled
        // cameras, and First throws InvalidOperationException when none matches.
        Camera uiCamera = Camera.allCameras.First(c => c.tag == "UICamera");
        Ui.GameManager();
        // Objects on the Invisible layer pass through Traffic objects instead of colliding with
        // them.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Invisible"), LayerMask.NameToLayer("Traffic"));

        GameObject managers = Ui.Go("RaceManagers");
        PowerUpsManager powerUps = Ui.Go("PowerUpsManager", managers).AddComponent<PowerUpsManager>();
        GameObject ui = Ui.Go("GamePlayUI");
        // Hud hands back the pause button, which is given to the PausePanel a few lines below.
        GameObject hud = Hud(ui, uiCamera, out tk2dUIItem btnPause);
        StartPanel(ui, uiCamera, powerUps);
        // The energy panel from this tuple goes to the pause panel, and the coins and gems panels
        // go to the GUIManager.
        var panels = SharedUi.NotEnoughPanels(ui);
        PausePanel pause = Ui.Go("PausePanel", ui).AddComponent<PausePanel>();
        pause.panel = Ui.Go("PauseWindow", pause.gameObject);
        Ui.Text("TxtPaused", pause.panel, "PAUSED", 0, 2);
        pause.btnPause = btnPause;
        pause.btnContinue = Ui.Button("BtnContinue", pause.panel, 0, 1);
        pause.btnRestart = Ui.Button("BtnRestart", pause.panel, 0, 0);
        pause.btnHome = Ui.Button("BtnHome", pause.panel, 0, -1);
        pause.notEnoughEnergyPanel = panels.energy;
        ContinuePanel(ui, uiCamera);
        InfoPanel info = Ui.Go("InfoPanel", ui).AddComponent<InfoPanel>();
        info.panel = Ui.Go("InfoWindow", info.gameObject);
        info.description = Ui.Text("TxtInfo", info.panel, "", 0, 1);
        info.btnCancel = Ui.Button("BtnInfoClose", info.panel, 0, -1);
        SharedUi.AdsNotAvailablePanel(ui);
        SharedUi.Shops(ui);

        // The map: road, roadside items, ground tiles, checkpoint markers and the five lanes, lane 2 in the middle at y 0.
        GameObject map = Ui.Go("Map");
        Transform road = Ui.Go("Road", map).transform, items = Ui.Go("RoadItems", map).transform;
        Transform ground = Ui.Go("Background", map).transform, checkpoints = Ui.Go("Checkpoints", map).transform;
        // The ground container is moved 5 units along z, while the other map containers are
        // created without a position.
        ground.position = new Vector3(0, 0, 5);
        GameObject lanes = Ui.Go("Lanes", map);

        MapManager mm = Ui.Go("MapManager", managers).AddComponent<MapManager>();
        mm.laneWidth = 1.2f;
        mm.lanes = new List<Transform>();
        // Lane i sits at x = (i - 2) × 1.2, which gives -2.4, -1.2, 0, 1.2 and 2.4, so the five
        // lanes span 6 units.
        for (int i = 0; i < 5; i++) mm.lanes.Add(Ui.Go("Lane" + i, lanes, (i - 2) * mm.laneWidth, 0).transform);
        mm.roadContainer = road;
        // One path point per frame, 0.75 apart: 45 units/s, beyond the fastest car with a speed-up (21 × 1.5).
        mm.distanteBetween2Points = 0.75f;
        mm.waitTimeForAddingPoint = 0.015f;
        mm.waitTimeForDir = 1;
        // With 32 points per patch at 0.75 apart, each patch is 24 units long.
        mm.pointsPerPatch = 32;
        mm.sunPosition = new Vector3(0.15f, -0.15f, 0);
        // Each name must be a defined layer, because NameToLayer returns -1 for an unknown name
        // and the shift would then not give that layer's bit.
        int player = Mask("PlayerCar"), invisible = Mask("Invisible"), traffic = Mask("Traffic"), coins = Mask("Coins"), pickups = Mask("Collectibles");
        // The player car is matched on both its normal layer and the Invisible layer.
        mm.playerCarMask = player | invisible;
        mm.invisibleMask = invisible;
        mm.trafficMask = traffic;
        mm.coinsMask = coins;
        // The chained assignment gives collectiblesMask and allMagnetAttractedMask the same
        // coins-plus-pickups bits.
        mm.collectiblesMask = mm.allMagnetAttractedMask = coins | pickups;
        mm.allCarsMask = player | invisible | traffic;
        // The moving-entities mask combines all five layers.
        mm.allMovingEntitiesMask = player | invisible | traffic | coins | pickups;
        mm.crashCloudPrefab = RaceAssets.CrashCloud;
        mm.crashEffectPrefab = RaceAssets.CrashEffect;
        mm.speedUpEffectPrefab = RaceAssets.SpeedUpEffect;
        mm.breakSkidRoadPrefab = RaceAssets.Skid;
        mm.breakSkidsRoadContainerPrefab = RaceAssets.SkidsContainer;

        // The map generator is also the full-screen swipe area (a trigger, so the cars never hit it).
        MapGenerator gen = Ui.Go("MapGenerator", managers).AddComponent<MapGenerator>();
        gen.roadContainer = road;
        gen.roadThickness = 0.9f;
        gen.theCamera = main;
        gen.roadItemsContainer = items;
        gen.backgroundContainer = ground;
        gen.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        gen.gameObject.AddComponent<tk2dUIItem>();
        SwipeInputForCar swipe = gen.gameObject.AddComponent<SwipeInputForCar>();
        // The swipe component shares its object with the trigger collider and the tk2dUIItem added
        // just above.
        swipe.minSwipeDist = 50;

        PlayerCarManager pcm = Ui.Go("PlayerCarManager", managers).AddComponent<PlayerCarManager>();
        // Each car manager gets its own MovingEntityStats from Stats.
        Stats(pcm.gameObject);
        pcm.swiper = swipe;
        pcm.snapToLanes = true;
        pcm.shieldDuration = 5;
        pcm.boxInvulnerability = new Vector2(1.5f, 1.2f);
        pcm.coinAttractorPrefab = RaceAssets.CoinMagnet;
        // Three DynamicSoundGroup children hold the drift loop and the player and traffic engine
        // loops.
        pcm.driftLoop = Ui.Go("DriftLoop", pcm.gameObject).AddComponent<DynamicSoundGroup>();
        pcm.engineLoopPlayer = Ui.Go("EngineLoopPlayer", pcm.gameObject).AddComponent<DynamicSoundGroup>();
        pcm.engineLoopTraffic = Ui.Go("EngineLoopTraffic", pcm.gameObject).AddComponent<DynamicSoundGroup>();

        // Distances are in path points; traffic cars come from DataManager's spawn stats.
        TrafficManager tm = Ui.Go("TrafficManager", managers).AddComponent<TrafficManager>();
        Stats(tm.gameObject);
        tm.trafficCarsMask = traffic;
        tm.playerCarMask = player;
        // Coins spawn every 6 to 14 path points, which is 4.5 to 10.5 units at 0.75 per point,
        // with maxSpawnAllowed 20 and 3 to 7 coins per patch.
        tm.coinsSpawnStats = new SpawnStats { minSpawnDistance = 6, maxSpawnDistance = 14, maxSpawnAllowed = 20 };
        tm.coinsSizePerPatch = new RangeInt { min = 3, max = 7 };
        // The rarer items use wider gaps: speed-ups every 15 to 30 points, power-ups 40 to 80 and
        // gems 60 to 120 (45 to 90 units), with caps of 3, 2 and 1.
        tm.speedUpsSpawnStats = new SpawnStats { minSpawnDistance = 15, maxSpawnDistance = 30, maxSpawnAllowed = 3 };
        tm.powerUpsSpawnStats = new SpawnStats { minSpawnDistance = 40, maxSpawnDistance = 80, maxSpawnAllowed = 2 };
        tm.gemsSpawnStats = new SpawnStats { minSpawnDistance = 60, maxSpawnDistance = 120, maxSpawnAllowed = 1 };

        Ui.Go("TimeManager", managers).AddComponent<TimeManager>().timeToWaitBeforeEndRace = 2;
        Ui.Go("SoundManager", managers).AddComponent<SoundManager>();
        Ui.Go("PoolManager", managers).AddComponent<PoolManager>();
        // GUIManager receives the HUD object, the coins and gems warnings, the info panel and the
        // effects camera built above.
        GUIManager gui = Ui.Go("GUIManager", managers).AddComponent<GUIManager>();
        gui.HUD = hud;
        gui.notEnoughCoinsPanel = panels.coins;
        gui.notEnoughGemsPanel = panels.gems;
        gui.infoPanel = info;
        gui.effectsCamera = effects;
        CheckpointGenerator cg = Ui.Go("CheckpointGenerator", managers).AddComponent<CheckpointGenerator>();
        cg.checkpointContainer = checkpoints;
        // The marker is passed as the transform of the prefab from RaceAssets.
        cg.checkpoint = RaceAssets.Checkpoint.transform;
    }

    /// <summary>
    /// Turns a layer name into its single-bit mask; for example, layer 8 gives 1 &lt;&lt; 8 = 256.
    /// </summary>
    static int Mask(string layer) { return 1 << LayerMask.NameToLayer(layer); }

    /// <summary>The shared tuning of the cars a manager drives (speed and acceleration come from the car's data).</summary>
    static void Stats(GameObject g)
    {
        // These are the same mass 1 and drag 0.5 that RaceAssets.Body puts on every car's
        // Rigidbody2D.
        MovingEntityStats s = g.AddComponent<MovingEntityStats>();
        s.mass = 1;
        s.maxDrag = 0.5f;
        s.maxAngularDrag = 0.5f;
        s.steering = 3;
    }

    static GameObject Hud(GameObject ui, Camera uiCamera, out tk2dUIItem btnPause)
    {
        GameObject hud = Ui.Go("HUD", ui);
        // The HUD's top row sits at y 4.6, with the coins at x -2.2, the timer at 0 and pause at
        // 2.3.
        btnPause = Ui.Button("BtnPause", hud, 2.3f, 4.6f);
        Ui.Text("TxtRaceCoins", hud, "0", -2.2f, 4.6f).gameObject.AddComponent<UpdateCoins>();
        TimerBarUpdater timer = Ui.Go("Timer", hud, 0, 4.6f).AddComponent<TimerBarUpdater>();
        timer.timerText = Ui.Text("TxtTime", timer.gameObject);
        // Clipped makes a bar 0.2 high with the given width, so the timer bar here is 2 wide and
        // the distance bar below is 3 wide.
        timer.clippedBar = Clipped("TimeBar", timer.gameObject, 0, -0.3f, 2);
        DistanceBarView distance = Ui.Go("Distance", hud, -1.5f, 3.8f).AddComponent<DistanceBarView>();
        distance.bar = Clipped("DistanceBar", distance.gameObject, 0, 0, 3);
        // The car pointer starts at the distance object's origin, and the distance text sits at x
        // 3.4 beside the bar.
        distance.carPointer = Ui.Sprite("DistanceCarPointer", distance.gameObject).transform;
        distance.distance = Ui.Text("TxtDistance", distance.gameObject, "0", 3.4f, 0);
        StrifeCombo strife = Ui.Go("Strife", hud, 0, 2.8f).AddComponent<StrifeCombo>();
        strife.container = Ui.Go("StrifeCombo", strife.gameObject).transform;
        strife.bar = Clipped("StrifeBar", strife.container.gameObject, 0, -0.3f, 2);
        strife.number = Ui.Text("TxtStrifeCombo", strife.container.gameObject);
        SuperSpeedUp_View bolts = Ui.Go("Bolts", hud, -2.2f, 3.2f).AddComponent<SuperSpeedUp_View>();
        bolts.bolts = new List<GameObject>();
        // The three bolt icons, IconBolt1 to IconBolt3, sit at x 0, 0.6 and 1.2 inside the Bolts
        // object.
        for (int i = 1; i <= 3; i++) bolts.bolts.Add(Ui.Text("IconBolt" + i, bolts.gameObject, "BOLT", 0.6f * (i - 1), 0).gameObject);
        PowerUpsTexts texts = hud.AddComponent<PowerUpsTexts>();
        texts.textShieldUp = Notice("TxtShieldUp", hud, uiCamera, "SHIELD UP!", 1.5f);
        texts.textSpeedUp = Notice("TxtSpeedUp", hud, uiCamera, "SPEED UP!", 1.5f);
        // CheckpointReached goes on the HUD object itself, and its notice is placed at y 2 under
        // the HUD.
        hud.AddComponent<CheckpointReached>().checkpointReached = Notice("TxtCheckpoint", hud, uiCamera, "CHECKPOINT!", 2);
        return hud;
    }

    static void StartPanel(GameObject ui, Camera uiCamera, PowerUpsManager p)
    {
        StartRacePanel start = Ui.Go("StartRace", ui).AddComponent<StartRacePanel>();
        GameObject panel = Ui.Go("StartPanel", start.gameObject);
        start.panel = panel.transform;
        Ui.Text("TxtBoosters", panel, "BOOSTERS", 0, 3.2f);
        // Each booster row returns its BoosterInfo to PowerUpsManager. The rows are 0.8 apart,
        // from y 2.2 down to -1, and Shield, Time and SpeedUp cost coins while XP and Coins cost 5
        // gems.
        p.boosterShield = Booster<BoosterShield>(panel, "Shield", 2.2f, Currency.Coins, 300, "Start with a shield that clears the first car you meet.");
        p.boosterTime = Booster<BoosterTime>(panel, "Time", 1.4f, Currency.Coins, 200, "Every checkpoint gives one second more.");
        p.boosterXP = Booster<BoosterXP>(panel, "XP", 0.6f, Currency.Gems, 5, "Double XP for this race.");
        p.boosterCoins = Booster<BoosterCoins>(panel, "Coins", -0.2f, Currency.Gems, 5, "Double coins for this race.");
        p.boosterSpeedUp = Booster<BoosterSpeedUp>(panel, "SpeedUp", -1f, Currency.Coins, 250, "Start with a speed-up.");
        Ui.Button("BtnFreeBoosters", panel, 0, -2.2f).gameObject.AddComponent<BtnFreeBoosters>();
        start.playBtn = Ui.Button("BtnPlay", panel, 0, -3.5f);
        // The countdown texts are notices, so all four start hidden.
        start.text3 = Notice("TxtCount3", start.gameObject, uiCamera, "3");
        start.text2 = Notice("TxtCount2", start.gameObject, uiCamera, "2");
        start.text1 = Notice("TxtCount1", start.gameObject, uiCamera, "1");
        start.textGO = Notice("TxtGo", start.gameObject, uiCamera, "GO!");
    }

    /// <summary>A booster row: info button, name, then either price and buy button or "OWNED".</summary>
    static PowerUpsManager.BoosterInfo Booster<T>(GameObject panel, string name, float y, Currency currency, int price, string description) where T : BoosterItem
    {
        // T's object holds the info button and the name. The buy group and the OWNED text are its
        // children, and the currency label and OWNED both sit at x 1.3, so they overlap.
        T b = Ui.Go("Booster" + name, panel, 0, y).AddComponent<T>();
        b.btnInfo = Ui.Button("BtnInfoBooster" + name, b.gameObject, -2.3f, 0);
        Ui.Text("TxtBooster" + name, b.gameObject, name.ToUpper(), -1.2f, 0);
        GameObject buy = Ui.Go("Booster" + name + "Buy", b.gameObject);
        b.buyState = buy.transform;
        b.price = Ui.Text("TxtBooster" + name + "Price", buy, "", 0.6f, 0);
        // The currency label is the enum name in upper case, so Currency.Gems shows GEMS.
        Ui.Text("TxtBooster" + name + "Currency", buy, currency.ToString().ToUpper(), 1.3f, 0);
        b.btnBuy = Ui.Button("BtnBuyBooster" + name, buy, 2.2f, 0);
        b.ownedState = Ui.Text("TxtBooster" + name + "Owned", b.gameObject, "OWNED", 1.3f, 0).transform;
        // The price passed in goes only into BoosterInfo, and the price text is created empty.
        return new PowerUpsManager.BoosterInfo { currency = currency, price = price, description = description };
    }

    /// <summary>Offered when the time is out: more time for coins (Android dialog) or a video, a bar counting down, back to hurry it.</summary>
    static void ContinuePanel(GameObject ui, Camera uiCamera)
    {
        ContinueRacePanel c = Ui.Go("ContinueRace", ui).AddComponent<ContinueRacePanel>();
        // The TIME OUT notice is a separate child of the panel at y 1, and like every Notice it
        // starts hidden.
        c.timeOut = Notice("TxtTimeOut", c.gameObject, uiCamera, "TIME OUT!", 1).transform;
        GameObject w = Ui.Go("ContinueRaceWindow", c.gameObject);
        c.panel = w.transform;
        Ui.Text("TxtContinueRace", w, "CONTINUE?", 0, 2);
        c.extraTimeText = Ui.Text("TxtExtraTime", w, "", 0, 1.3f);
        c.btnCoins = Ui.Button("BtnContinueCoins", w, -1.2f, 0.4f);
        // coinsNeeded is a text placed as a child of the coins button.
        c.coinsNeeded = Ui.Text("TxtContinueCoins", c.btnCoins.gameObject);
        c.btnVideoAds = Ui.Button("BtnContinueVideo", w, 1.2f, 0.4f);
        c.barTimer = Ui.Go("ContinueTimer", w, 0, -0.6f).AddComponent<ContinueRaceBarTimer>();
        c.barTimer.bar = Clipped("ContinueBar", c.barTimer.gameObject, 0, 0, 3);
        c.barTimer.btn = Ui.Button("BtnContinueBar", c.barTimer.gameObject);
        c.backButton = Ui.Button("BtnContinueBack", w, 0, -1.6f);
        // The window starts inactive, while the ContinueRacePanel object itself stays active.
        w.SetActive(false);
    }

    static tk2dClippedSprite Clipped(string name, GameObject parent, float x, float y, float width)
    {
        tk2dClippedSprite s = Ui.Go(name, parent, x, y).AddComponent<tk2dClippedSprite>();
        // The height is fixed at 0.2, and only the width varies between bars.
        s.scale = new Vector3(width, 0.2f, 1);
        return s;
    }

    /// <summary>A text that slides across the screen and hides itself; hidden until shown.</summary>
    static GameObject Notice(string name, GameObject parent, Camera uiCamera, string text, float y = 0)
    {
        GameObject g = Ui.Text(name, parent, text, 0, y).gameObject;
        // The notice is deactivated only after SlideInSlideOut is added and given the UI camera,
        // so the component is already there while the notice is hidden.
        g.AddComponent<SlideInSlideOut>().theCamera = uiCamera;
        g.SetActive(false);
        return g;
    }
}
