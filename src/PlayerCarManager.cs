/*
 * Owns the player's car: Init spawns the selected car's top-view prefab on the default lane, fills
 * its stats from the current car's upgrade levels and places it on the nearest path point. Swipe
 * events from InputForCar move a lane index that is passed to the car, by whole lanes when
 * snapToLanes is set or in steps of 0.1 otherwise. The boost properties build speed modifiers from
 * the base stats, and CutGas/ResumeGas only relay events to listeners.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class PlayerCarManager : Manager<PlayerCarManager> {

    public event System.Action<int> evtLaneChange;

    public event System.Action evtCutGas;

    public event System.Action evtResumeGas;

    [Header("Input")]
    public InputForCar swiper;

    public bool snapToLanes;

    [Header("Other")]
    public int defaultLane = 2;

    /// <summary>
    /// Edge cases of swiping: the index never goes below 0 or past the last lane in snap mode.
    /// </summary>
    public float timeToChangeLanes = 0.2f;

    [Header("Stats")]
    public float shieldDuration;

    [Header("Strife detection")]
    public float radiusForStrife;
    public Vector2 boxInvulnerability ;

    public float strifeDuration = 3;
    public float speedUpDuration = 5;
    public float strifeMultiplier = 1.5f;
    public float speedUpMultipleier = 1.5f;

    public float timeBeforeKickIn = 0.1f;

    private MovingEntityStats _carStats;
    private float _currenLaneIndex;
    private float initialY;
    private bool _isSpeedUp;
    private bool _isShieldUp;

    public GameObject coinAttractorPrefab;

    public DynamicSoundGroup driftLoop;
    public DynamicSoundGroup engineLoopPlayer;
    public DynamicSoundGroup engineLoopTraffic;


    /// <summary>
    /// Swipe handlers write to Car, which Init assigns.
    /// </summary>
    private void OnEnable() {
        swiper.evtSwipeLeft += SwipeLeft;
        swiper.evtSwipeRight += SwipeRight;
    }

    private void SwipeRight() {
        if (snapToLanes) {
            // The bound is checked before the step, so in free mode the last 0.1 step can end just
            // past lanes.Count - 1.
            if (_currenLaneIndex < Manager<MapManager>.Instance.lanes.Count - 1) {
                _currenLaneIndex += 1;
                Car.CurrentLaneIndex = _currenLaneIndex;
            }
        } else {
            if (_currenLaneIndex < Manager<MapManager>.Instance.lanes.Count - 1) {
                _currenLaneIndex += 0.1f;
                Car.CurrentLaneIndex = _currenLaneIndex;
            }
        }
    }

    private void SwipeLeft() {
        if (snapToLanes) {
            if (_currenLaneIndex > 0) {
                _currenLaneIndex -= 1;
                Car.CurrentLaneIndex = _currenLaneIndex;
            }
        } else {
            if (_currenLaneIndex > 0) {
                _currenLaneIndex -= 0.1f;
                Car.CurrentLaneIndex = _currenLaneIndex;
            }
        }
    }
    public float Distance {
        get {
            return Car.Distance;
        }
    }

    public float InitialYDelta {
        get {
            // Zero means "not yet measured"; Init stores the car's spawn height, so this
            // screen-based fallback, 13% of the visible world height above its bottom edge,
            // applies only before Init or when that height is exactly 0.
            if (initialY == 0) {
                initialY = Utils.ScreenToWorldRect.yMin + Utils.ScreenToWorldRect.height * 0.13f;
            }
            return initialY;
        }

    }

    public ICar Car { get; set; }

    public float CurrenLaneIndex {
        get {
            return _currenLaneIndex;
        }
        set {
            _currenLaneIndex = value;
        }
    }

    public bool IsSpeedUp {
        get {
            return _isSpeedUp;
        }

        set {
            _isSpeedUp = value;
        }
    }

    public bool IsShieldUp {
        get {
            return _isShieldUp;
        }

        set {
            _isShieldUp = value;
        }
    }

    public MovingEntityStats CarStats {
        get {
            // First read takes the MovingEntityStats component on this object and overwrites its
            // values with the current car's upgrade levels and skid factor; later reads return the
            // same component.
            if (_carStats == null) {
                _carStats = GetComponent<MovingEntityStats>();
                _carStats.maxSpeed = ManagerPersistent<DataManager>.Instance.CurrentCar.MaxSpeed.CurrentLevel.value;
                _carStats.acceleration = ManagerPersistent<DataManager>.Instance.CurrentCar.Acceleration.CurrentLevel.value;
                _carStats.steering = ManagerPersistent<DataManager>.Instance.CurrentCar.Handling.CurrentLevel.value;
                _carStats.driftAmount = ManagerPersistent<DataManager>.Instance.CurrentCar.skidFactor;
            }
            return _carStats;
        }
        set {
            _carStats = value;
        }
    }

    #region Speed Mods
    SpeedMod strifeSpeedMod;
    SpeedMod speedUpMod;
    
    /// <summary>
    /// Recomputed on every read from the base stats, e.g. acceleration 10 × 1.5 gives 15 for
    /// strifeDuration seconds; it reads _carStats directly, so CarStats must have been read first,
    /// which Init does.
    /// </summary>
    public SpeedMod StrifeSpeedMod {
        get {
            strifeSpeedMod.acceleration = _carStats.acceleration * strifeMultiplier;
            strifeSpeedMod.maxSpeed = _carStats.maxSpeed * strifeMultiplier;
            strifeSpeedMod.steering = _carStats.steering * strifeMultiplier;
            strifeSpeedMod.duration = strifeDuration;
            return strifeSpeedMod;
        }
        set {
            strifeSpeedMod = value;
        }
    }

    public SpeedMod SpeedUpMod {
        get {
            speedUpMod.acceleration = _carStats.acceleration * speedUpMultipleier;
            speedUpMod.maxSpeed = _carStats.maxSpeed * speedUpMultipleier;
            speedUpMod.steering = _carStats.steering * speedUpMultipleier;
            speedUpMod.duration = speedUpDuration;
            return speedUpMod;
        }
        set {
            speedUpMod = value;
        }
    }
    #endregion
    public void CutGas() {
        if (evtCutGas != null) {
            evtCutGas();
        }


    }

    public void ResumeGas() {
        if (evtResumeGas != null) {
            evtResumeGas();
        }
    }

	public override void Init () {
        
        _currenLaneIndex = defaultLane;
        // The new car is parented to the default lane and zeroed locally, so it starts exactly on
        // that lane's origin.
        GameObject topViewCarGo =Instantiate(ManagerPersistent<DataManager>.Instance.GetCurrentCarPreFab.topViewPrefab);
        topViewCarGo.transform.parent = Manager<MapManager>.Instance.lanes[(int)_currenLaneIndex];
        topViewCarGo.transform.localPosition = Vector3.zero;
        Car = topViewCarGo.GetComponent<ICar>();
        Car.Stats = CarStats;
        // Starts the search at index 1, the lowest index GetClosestPathPoint accepts since it
        // reads the point before; this read of Path also triggers the path's first generation.
        Car.CurrPointIndex = Manager<MapManager>.Instance.GetClosestPathPoint(Car.WorldPosition, 1).index;
        // MapManager's checkpoint window falls back to this index until StartRace replaces it.
        Car.InitialIndex = Car.CurrPointIndex;
        Car.CurrentLaneIndex = defaultLane;

		initialY = topViewCarGo.transform.position.y;
	}
}
