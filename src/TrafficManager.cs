using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para>
/// Class that will controll all the traffic behaviour
/// </para>
/// </summary>
///
public class TrafficManager : Manager<TrafficManager> {
    #region Fields

    /// <summary>
    /// Layer mask for the traffic cars
    /// </summary>
    [Header("Masks")]
    public LayerMask trafficCarsMask;
    /// <summary>
    /// Layer mask for the player car
    /// </summary>
    public LayerMask playerCarMask;

    /// <summary>
    /// Stats of the created coins
    /// </summary>
    [Header("Coins")]
    public SpawnStats coinsSpawnStats;
    /// <summary>
    /// Lenght of patches of coins
    /// </summary>
    public RangeInt coinsSizePerPatch;

    /// <summary>
    /// Stats of the created speed ups
    /// </summary>
    [Header("SpeedUp")]
    public SpawnStats speedUpsSpawnStats;

    [Header("OtherPowerUps")]
    /// <summary>
    /// Power ups spawn stats
    /// </summary>
    public SpawnStats powerUpsSpawnStats;
    /// <summary>
    /// Gem spawn stats
    /// </summary>
    public SpawnStats gemsSpawnStats;

    bool _createCar, _createCoin, _createSpeedUp, _createPowerUp, _createGem;

    [SerializeField]
    SpawnStats carsSpawnStats;
    MovingEntityStats _carStats;

    /// <summary>
    /// Relativ value of the normal cars compare to the player car, in terms of speed
    /// </summary>
    [Header("Other")]
    public float relativToPlayerCar = 0.8f;

    /// <summary>
    /// Pool of the cars
    /// </summary>
    MovingEntityPool _carsPool = new MovingEntityPool();
    MovingEntityPool _coinsPool = new MovingEntityPool();
    MovingEntityPool _speedUpsPool = new MovingEntityPool();
    MovingEntityPool _powerUpsPool = new MovingEntityPool();
    MovingEntityPool _gemsPool = new MovingEntityPool();

    #endregion

    #region Properties

    /// <summary>
    /// Gets all the enabled cars, coins, speed ups and power ups
    /// </summary>
    public List<MovingEntity> AllEnabledCarMono{
        get { 
            List<MovingEntity> list = new List<MovingEntity>();
            list.AddRange(_carsPool.EnabledMovingEntities);
            list.AddRange(_coinsPool.EnabledMovingEntities);
            list.AddRange(_speedUpsPool.EnabledMovingEntities);
            list.AddRange(_powerUpsPool.EnabledMovingEntities);

            return list; 
        }
    }

    /// <summary>
    /// Gets the car stats of the traffic cars
    /// </summary>
    public MovingEntityStats CarStats {
        // The stats are built lazily once, at relativToPlayerCar times the player's base level
        // values, for example 0.8 times 100 gives a max speed of 80 for traffic.
        get {
            if (_carStats == null) {
                _carStats = GetComponent<MovingEntityStats>();
                _carStats.maxSpeed = ManagerPersistent<DataManager>.Instance.CurrentCar.MaxSpeed.BaseLevel.value * relativToPlayerCar;
                _carStats.acceleration = ManagerPersistent<DataManager>.Instance.CurrentCar.Acceleration.BaseLevel.value * relativToPlayerCar;
            }

            return _carStats;
        }
    }

   #endregion

    #region Methods

    private void OnEnable() {
        Manager<MapManager>.Instance.evtStartRace += StartRace;
    }

    private void OnDisable() {
        MapManager.instance.evtStartRace -= StartRace;
    }

    private void StartRace() {
        carsSpawnStats = ManagerPersistent<DataManager>.Instance.CurrentCarsSpawnStats;
        StartCoroutine(SpawningRoutine(carsSpawnStats, CreateCar, _carsPool));
        StartCoroutine(SpawningRoutine(coinsSpawnStats, CreateCoin, _coinsPool));
        StartCoroutine(SpawningRoutine(speedUpsSpawnStats, CreateSpeedUp, _speedUpsPool, false));
        StartCoroutine(SpawningRoutine(powerUpsSpawnStats, CreatePowerUp, _powerUpsPool, false));
        StartCoroutine(SpawningRoutine(gemsSpawnStats, CreateGem, _gemsPool, false));
    }

    // Use this for initialization
    void Start() {}

    private void CreateGem() {
        _createGem = true;
    }

    private void CreatePowerUp() {
        _createPowerUp = true;
    }

    private void CreateCoin() {
        _createCoin = true;
    }

    private void CreateSpeedUp() {
        _createSpeedUp = true;
    }

    private void CreateCar() {
        _createCar = true;
    }

    /// <summary>
    /// Each run spawns, waits until a random distance has been driven and the enabled count is
    /// within maxSpawnAllowed, then starts a fresh routine that always spawns first. A false
    /// doFirst delays only the very first spawn.
    /// </summary>
    IEnumerator SpawningRoutine(SpawnStats spawnStats, Action spawn, MovingEntityPool objPool,bool doFirst = true) {
        if (doFirst)
            spawn();
        float initialDistance = MapManager.Instance.Distance;
        float deltaDistance = UnityEngine.Random.Range(spawnStats.minSpawnDistance, spawnStats.maxSpawnDistance);
        // The count condition keeps the routine waiting while more than maxSpawnAllowed entities
        // are enabled, so spawns pause until some are disabled.
        while (MapManager.Instance.Distance - initialDistance < deltaDistance || objPool.CountEnabled > spawnStats.maxSpawnAllowed) {
            yield return new WaitForFixedUpdate();
        }
        StartCoroutine(SpawningRoutine(spawnStats, spawn, objPool));
    }

    void CreateMovingEntity(MovingEntity me, MovingEntityPool objsPoolLists) {
        if (me == null)
            return;

        //1-First we assign a random lane:
        int indexLane = UnityEngine.Random.Range(0, MapManager.Instance.lanes.Count);
        
        //2-Now we place it on the lane
        me.PlaceOnLane(indexLane, 2); //We chose an index that should be always at the left
            
        // The entity is registered with the pool before Enable, so the pool tracks it as enabled.
        objsPoolLists.Register(me);
        me.Enable();
    }

    /// <summary>
    /// Method that will create a car
    /// </summary>
    void CreateMovingEntityFromGO(GameObject prefab, MovingEntityPool objsPoolLists) {
        if (prefab == null)
            return;

        //0-We instanciate the car and get the MovingEntity
        
        GameObject go = Instantiate(prefab);
        MovingEntity me = go.GetComponent<MovingEntity>();

        if (me != null) {
            CreateMovingEntity(me,objsPoolLists);
        }
    }

    private void CreateCoinsPatch(List<GameObject> coins, MovingEntityPool objPool) {
        // Every coin in a patch shares one random suffix; suffixes from 0 to 999 can still repeat
        // across patches.
        int randId = UnityEngine.Random.Range(0, 1000); //To ensure that all the coins from another patch are not the same as the last
        int indexLane = UnityEngine.Random.Range(0, MapManager.Instance.lanes.Count);
        //1-First we assign a random lane:
        if (coins.Count > 0) {
            MovingEntity firstCoin = coins[0].GetComponent<MovingEntity>();
            firstCoin.name = "Coin"+ randId;
            objPool.Register(firstCoin);
            firstCoin.PlaceOnLane(indexLane, 2); //We chose an index that should be always at the left
            firstCoin.Enable();

            for (int i = 1; i < coins.Count; i++) {
                //Each next coin is placed after the previous one
                MovingEntity coin = coins[i].GetComponent<MovingEntity>();
                coin.name = "Coin" + randId;
                objPool.Register(coin);
                // Each coin is placed 0.9 behind the one before it, so the patch forms a line in
                // the lane of the first coin.
                coin.PlaceAfter(coins[i - 1].GetComponent<MovingEntity>(), 0.9f);
                coin.Enable();
            }
        }
    }

    #region Updates

    /// <summary>
    /// Spawn requests arrive as flags and are served here in a fixed order, with cars last. A
    /// recycled entity is preferred, and a new instance is made only when the pool has none
    /// disabled.
    /// </summary>
    void FixedUpdate() {
        if (_createGem) {
            if (_gemsPool.CountDisabled>0) {
                CreateMovingEntity(_gemsPool.RandomDisabled, _gemsPool);
            } else {
                CreateMovingEntityFromGO(ManagerPersistent<DataManager>.Instance.GetGemPrefab(), _gemsPool);
            }
            _createGem = false;
        }

        if (_createPowerUp) {
            if (_powerUpsPool.CountDisabled > 0) {
                CreateMovingEntity(_powerUpsPool.RandomDisabled, _powerUpsPool);
            } else {
                CreateMovingEntityFromGO(ManagerPersistent<DataManager>.Instance.GetRandomPowerUpPrefab(), _powerUpsPool);
            }
            _createPowerUp = false;
        }

        if (_createSpeedUp) {
            if (_speedUpsPool.CountDisabled > 0) {
                CreateMovingEntity(_speedUpsPool.RandomDisabled, _speedUpsPool);
            } else {
                CreateMovingEntityFromGO(ManagerPersistent<DataManager>.Instance.GetRandomSpeedUpPrefab(), _speedUpsPool);
            }
            _createSpeedUp = false;
        }

        if (_createCoin) {
            // The integer Random.Range excludes max, so a patch holds min to max minus 1 coins.
            int patchSize = UnityEngine.Random.Range(coinsSizePerPatch.min, coinsSizePerPatch.max);
            List<GameObject> coins = new List<GameObject>();
            for (int i = 0; i < patchSize; i++) {
                if(_coinsPool.CountDisabled > 0) {
                    MovingEntity me = _coinsPool.RandomDisabled;
                    // Reused coins are taken out of the disabled list right away, so the same coin
                    // cannot be picked twice for one patch.
                    _coinsPool.DisabledMovingEntities.Remove(me);
                    coins.Add(me.gameObject);
                }else {
                    coins.Add(Instantiate(ManagerPersistent<DataManager>.Instance.GetRandomCoinPrefab()));
                }
            }
            CreateCoinsPatch(coins, _coinsPool);
            _createCoin = false;
        }

        //Last is to create the car
        if (_createCar) {
            if (_carsPool.CountDisabled > 0) {
                CreateMovingEntity(_carsPool.RandomDisabled, _carsPool);
            } else {
                CreateMovingEntityFromGO(ManagerPersistent<DataManager>.Instance.GetRandomNormalCarPrefab().topViewPrefab, _carsPool);
            }
            _createCar = false;
        }
    }

    #endregion

    #endregion
}
