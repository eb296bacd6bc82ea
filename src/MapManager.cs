/*
 * Keeps the race's shared state: a procedurally grown 2D path, the player's progress along it,
 * checkpoint windows, coins and pause state, announced to other managers through events. The path
 * starts with a batch of points on first read of Path, then grows by one point on a timer while a
 * second timer picks a new random heading that each point eases toward. The player car reports its
 * nearest path point back through UpdatePlayerPathPointIndex, and Distance and
 * DistanceDoneFromCheckpoint are derived from that index and fraction. StartMap runs from Start;
 * StartRace must follow before checkpoints, saving and the pause panel apply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : Manager<MapManager>, PanelManager.EscapeEnabled {
    public event System.Action evtCheckpointPassed;
    public event System.Action evtStartRace;
    public event System.Action<bool> evtShowHUD;
    public event System.Action evtResumeRace;
    public event System.Action evtPauseRace;
    /// <summary>
    /// Raised with the running coin total of this race, not with the amount just added.
    /// </summary>
    public event System.Action<int> evtNewCoin;
    public event System.Action evtShowPausePanel;
    public event System.Action evtContinueRace;

    public GameObject crashCloudPrefab;
    public GameObject crashEffectPrefab;
    public GameObject speedUpEffectPrefab;

    [Header("Prefabs for skiding")]
    public GameObject breakSkidRoadPrefab;
    public GameObject breakSkidsRoadContainerPrefab;

    [Header("Lanes")]
    public List<Transform> lanes;

    [Header("Masks")]
    public LayerMask allCarsMask;
    public LayerMask allMovingEntitiesMask;
    public LayerMask collectiblesMask;
    public LayerMask allMagnetAttractedMask;
    public LayerMask playerCarMask;
    public LayerMask trafficMask;
    public LayerMask coinsMask;
    public LayerMask invisibleMask;

    public Transform roadContainer;

    [Header("Other")]
    public Vector3 sunPosition;

    private float _currentTime;

    private int _carID;

    private bool _isPaused;
    private bool _isFinished;

    public float laneWidth = 2f;

    [Header("For Path Points Generation")]
    public float waitTimeForDir = 3f;
    public float waitTimeForAddingPoint = 2f;
    public float distanteBetween2Points = 2f;
    public int pointsPerPatch = 30;
    private Vector2 _dir;
    private Vector2 _prevDir;

    /// <summary>
    /// Coins collected in this race so far; SaveCoinsDistanceAndXP reads it and AddCoins grows it.
    /// </summary>
    private int _lastCoins;
    // What the saves of this race have credited so far, so a time-out after a continue credits
    // only what was won since.
    private int _savedCoins, _savedXP;
    private int _playerPathPointIndex;
    private float _playerF;
    /// <summary>
    /// -1 means "not yet set"; CurrCheckpointIndex and CurrentcheckpointLenght fill these lazily on
    /// first read.
    /// </summary>
    private int _currCheckpointIndex = -1;
    private int _currentcheckpointLenght = -1;

    /// <summary>
    /// Holds world points spaced distanteBetween2Points apart; it only ever grows, so path indices
    /// stay valid for the whole race.
    /// </summary>
    private List<Vector3> _path = new List<Vector3>();
    private bool _raceStarted = false;

    /// <summary>
    /// Can run more than once per race; the _saved fields make each later call credit only the
    /// coins and XP gained since the previous call.
    /// </summary>
    public void SaveCoinsDistanceAndXP() {
        // Stored distance is the path distance scaled by distanceFactor and truncated, e.g. 120.7
        // points × 10 gives 1207.
        ManagerPersistent<DataManager>.Instance.Progress.lastDistance = (int)(Distance * ManagerPersistent<DataManager>.Instance.distanceFactor);
        if (ManagerPersistent<DataManager>.Instance.Progress.lastDistance > ManagerPersistent<DataManager>.Instance.Progress.bestDistance) {
            ManagerPersistent<DataManager>.Instance.Progress.bestDistance = ManagerPersistent<DataManager>.Instance.Progress.lastDistance;

        }
        ManagerPersistent<DataManager>.Instance.Progress.lastCoins = _lastCoins;
        if (Manager<PowerUpsManager>.Instance.HasBoosterCoins) {
            // Coins are credited to the wallet here only under the coins booster.
            ManagerPersistent<CoinsManager>.Instance.AddCoins(_lastCoins - _savedCoins);
        }
        _savedCoins = _lastCoins;

        // XP uses the unscaled path distance plus coins: Distance 120.7 and 30 coins give 150; a
        // later save at 200.0 and 45 coins gives 245, and only the 95 difference is added below.
        ManagerPersistent<DataManager>.Instance.Progress.lastXP = (int)(Distance + _lastCoins);

		if (Manager<PowerUpsManager>.Instance.HasBoosterXP) {
			ManagerPersistent<DataManager>.Instance.Progress.xp += 2 * (ManagerPersistent<DataManager>.Instance.Progress.lastXP - _savedXP);
		} else {
			ManagerPersistent<DataManager>.Instance.Progress.xp += ManagerPersistent<DataManager>.Instance.Progress.lastXP - _savedXP;
		}
		_savedXP = ManagerPersistent<DataManager>.Instance.Progress.lastXP;


        ManagerPersistent<GooglePlayManagerByWelnetor>.Instance.SaveDistanceToLeaderboard(ManagerPersistent<DataManager>.Instance.Progress.lastDistance);

        ManagerPersistent<DataManager>.Instance.ExportProgress();
    }

    /// <summary>
    /// Reading this has side effects: once the player index passes the end of the current window,
    /// the window restarts at the player, grows by increaseAmount and evtCheckpointPassed fires, so
    /// it must be polled while the race runs.
    /// </summary>
    public float DistanceDoneFromCheckpoint {
        get {
            if (PlayerPathPointIndex > CurrCheckpointIndex + CurrentcheckpointLenght) {
                CurrCheckpointIndex = PlayerPathPointIndex;
                CurrentcheckpointLenght += CheckPointData.increaseAmount;
                if (evtCheckpointPassed != null) {
                    evtCheckpointPassed();
                }
            }
            // Fraction of the window covered, e.g. window start 10, length 50, player at 35 gives
            // 0.5; at 60 it is 1.0, and at 61 the window resets and the result is 0.
            return (float)(PlayerPathPointIndex - CurrCheckpointIndex) / (float)CurrentcheckpointLenght;
        }
    }

    public void AddCoins(int i) {
        _lastCoins += i;
        if (evtNewCoin != null) {
            evtNewCoin(_lastCoins);
        }
    }

    /// <summary>
    /// Falls back to the car's InitialIndex on first read; StartRace overwrites the field directly
    /// when the race begins.
    /// </summary>
    public int CurrCheckpointIndex {
        get {
            if (_currCheckpointIndex == -1) {
                _currCheckpointIndex = Manager<PlayerCarManager>.Instance.Car.InitialIndex;
            }
            return _currCheckpointIndex;
        }
        set {
            _currCheckpointIndex = value;
        }
    }

    public int CurrentcheckpointLenght {
        get {
            if (_currentcheckpointLenght == -1) {
                _currentcheckpointLenght = CheckPointData.checkpointLenght;
            }
            return _currentcheckpointLenght;
        }
        set {
            _currentcheckpointLenght = value;
        }
    }

    /// <summary>
    /// First index at which DistanceDoneFromCheckpoint moves to the next window, since that check
    /// uses a strict greater-than.
    /// </summary>
    public int NextCheckpointIndex {
        get {
            return CurrCheckpointIndex + CurrentcheckpointLenght + 1;
        }
    }

    /// <summary>
    /// Equals index plus fraction, because Mathf.Lerp clamps PlayerF to 0..1; index 40 with f 0.25
    /// gives 40.25.
    /// </summary>
    public float Distance {
        get {
            return Mathf.Lerp(PlayerPathPointIndex, PlayerPathPointIndex + 1f, PlayerF);
        }
    }

    public float LaneWidth {
        get {
            return laneWidth;
        }
    }

    public bool IsPaused {
        get {
            return _isPaused;
        }
    }

    public int PlayerPathPointIndex {
        get {
            return _playerPathPointIndex;
        }
        set {
            _playerPathPointIndex = value;
        }
    }

    public float PlayerF {
        get {
            return _playerF;
        }
        set {
            _playerF = value;
        }
    }

    /// <summary>
    /// The first read resets the heading to straight up and appends 3 × pointsPerPatch points (90
    /// for 30); later reads return the list as it is.
    /// </summary>
    public List<Vector3> Path {
        get {
            if (_path.Count < pointsPerPatch) {
                _dir = new Vector3(0f, 1f, 0f);
                _prevDir = _dir;
                for (int i = 0; i < 3 * pointsPerPatch; i++) {
                    AddNewPathPoint();
                }
            }
            return _path;
        }
        set {
            _path = value;
        }
    }

    private CheckPointData _checkPointData;

    public CheckPointData CheckPointData {
        get {
            if (_checkPointData == null) {
                _checkPointData = ManagerPersistent<DataManager>.Instance.CurrentCheckPointData;
            }
            return _checkPointData;
        }
    }

    public int CarID {
        get {
            return _carID;
        }

        set {
            _carID = value;
        }
    }

    /// <summary>
    /// Scans forward from one before from and returns the first index whose point is no farther
    /// than the next one, i.e. where the distance to pos stops shrinking; z is dropped by the
    /// Vector2 conversion, and from itself is returned if the distance keeps shrinking to the end.
    /// </summary>
    public int NexPathPointIndex(Vector3 pos, int from = 0) {
        int index = from;
        for (int i = from > 0 ? from - 1 : 0; i < Path.Count - 1; i++) {
            if (Vector2.Distance(pos, Path[i]) <= Vector2.Distance(pos, Path[i + 1])) {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// Walks forward from lastIndex while the following point is no farther, then projects pos onto
    /// the segment on the nearer side of that point; lastIndex must be at least 1 because
    /// Path[lastIndex - 1] is read.
    /// </summary>
    public PathPoint GetClosestPathPoint(Vector3 pos, int lastIndex) {

        if (lastIndex > 0 && lastIndex < Path.Count - 1) {

            Vector2 toCurrent = pos - Path[lastIndex];
            Vector2 toNext = pos - Path[lastIndex + 1];

            while (toCurrent.magnitude >= toNext.magnitude) {
                // Stops two short of the end so Path[lastIndex + 1] stays in range.
                if (lastIndex >= Path.Count - 2) {
                    break;
                }

                lastIndex++;
                toCurrent = pos - Path[lastIndex];
                toNext = pos - Path[lastIndex + 1];
            }
        }

        Vector3 A = Path[lastIndex - 1];
        Vector3 B = Path[lastIndex];
        Vector3 C = Path[lastIndex + 1];

        float distToA = (pos - A).magnitude;
        float distToB = (pos - B).magnitude;
        float distToC = (pos - C).magnitude;

        PathPoint pp = new PathPoint();

        // When the previous point is farther than the next one, pos lies past B, so segment B→C is
        // used and the returned index is B's; otherwise A→B and A's index.
        if (distToA > distToC) {
            // Scalar projection over segment length: B (0,0), C (0,2), pos (0.5,1) gives 0.894 ×
            // 1.118 / 2 = 0.5; f is not clamped, while Vector2.Lerp clamps it for smoothPoint.
            float f = Vector2.Dot((pos - B).normalized, (C - B).normalized) * distToB / (C - B).magnitude;
            pp.f = f;
            pp.smoothPoint = Vector2.Lerp(Path[lastIndex], Path[lastIndex + 1], f);
            pp.point = Path[lastIndex];
            pp.index = lastIndex;
        } else {
            float f = Vector2.Dot((pos - A).normalized, (B - A).normalized) * distToA / (B - A).magnitude;
            pp.f = f;
            pp.smoothPoint = Vector2.Lerp(Path[lastIndex - 1], Path[lastIndex], f);
            pp.point = Path[lastIndex - 1];
            pp.index = lastIndex - 1;
        }

        return pp;
    }

    /// <summary>
    /// Grows the path synchronously until index i exists, so callers can ask for points ahead of
    /// the timer-driven growth.
    /// </summary>
    public PathPoint PathPoint(int i) {
        PathPoint p = new PathPoint();
        if (Path.Count <= i) {
            for (int j = Path.Count; j <= i; j++) {
                AddNewPathPoint();
            }
        }
        p.point = Path[i];
        p.index = i;

        return p;
    }

    /// <summary>
    /// Does not grow the path, so PlayerPathPointIndex + noPointsAfterPlayer must already be within
    /// Path.
    /// </summary>
    public PathPoint NextPathPointAfterPlayer(int noPointsAfterPlayer) {
        return new PathPoint() {
            point = Path[PlayerPathPointIndex + noPointsAfterPlayer],
            index = PlayerPathPointIndex + noPointsAfterPlayer
        };
    }

    /// <summary>
    /// Crossing the segment direction with +z gives the perpendicular in the XY plane: heading
    /// (0,1,0) yields (1,0,0), to the right of travel; index must be at least 1.
    /// </summary>
    public Vector3 GetCrossDir(int index) {
        return Vector3.Cross((Path[index] - Path[index - 1]), (new Vector3(0, 0, 1))).normalized;
    }

    /// <summary>
    /// Blends the heading of segment index with the next one by f (clamped to 0..1); the result is
    /// not renormalised and index + 2 must exist.
    /// </summary>
    public Vector3 GetDir(int index, float f = 0f) {
        return Vector3.Lerp((Path[index + 1] - Path[index]).normalized, (Path[index + 2] - Path[index + 1]).normalized, f);
    }


    /// <summary>
    /// Called with GetClosestPathPoint's result; Distance and the checkpoint window read these two
    /// values.
    /// </summary>
    public void UpdatePlayerPathPointIndex(PathPoint pathPoint) {
        _playerPathPointIndex = pathPoint.index;
        _playerF = pathPoint.f;
    }

    public void StartMap() {
        _isPaused = false;
        _isFinished = false;

        // Restores normal time in case an earlier pause left the scale at 0.
        Time.timeScale = 1;

        if(evtShowHUD!=null) {
            evtShowHUD(false);
        }

        // Both loops wait with scaled time, so they stop while Pause holds timeScale at 0.
        StartCoroutine(GenerateNewDir(waitTimeForDir));
        StartCoroutine(AddNewPathPoints(waitTimeForAddingPoint));
    }

    /// <summary>
    /// Switches DoEscape from leaving the scene to opening the pause panel, and restarts checkpoint
    /// counting from where the car stands now rather than from its spawn point.
    /// </summary>
    public void StartRace() {
        ManagerPersistent<EnergyManager>.Instance.EatOneEnergy();
        if (evtStartRace != null) {
            evtStartRace();
        }

        _raceStarted = true;

        if (evtShowHUD != null) {
            evtShowHUD(true);
        }

        StartCoroutine(StartMapRoutine());
        Manager<PlayerCarManager>.Instance.Car.InitialIndex = Manager<PlayerCarManager>.Instance.Car.CurrPointIndex;
        _currCheckpointIndex = Manager<PlayerCarManager>.Instance.Car.InitialIndex;
    }

    public void Pause() {
        // Time scale 0 freezes WaitForSeconds loops and deltaTime-driven motion, which is how the
        // race is actually halted.
        Time.timeScale = 0f;
        _isPaused = true;
        if (evtPauseRace != null) {
            evtPauseRace();
        }
        if (evtShowHUD != null) {
            evtShowHUD(false);
        }
        Debug.Log("sssssssssssss");
    }

    public void Resume() {
        if (evtResumeRace != null) {
            evtResumeRace();
        }
        Time.timeScale = 1;
        _isPaused = false;
        if (evtShowHUD != null) {
            evtShowHUD(true);
        }
    }

	/// <summary>
	/// Same as Resume but first raises evtContinueRace, so listeners can tell a continue apart from
	/// leaving the pause panel.
	/// </summary>
	public void ContinueRace() {
		if (evtContinueRace != null) {
			evtContinueRace();
		}
		if (evtResumeRace != null) {
			evtResumeRace();
		}
		Time.timeScale = 1;
		_isPaused = false;
		if (evtShowHUD != null) {
			evtShowHUD(true);
		}
	}

    IEnumerator GenerateNewDir(float waitTime) {
        while (true) {
            // x in -3..3 with y fixed at 1 keeps the heading upward, at most about 71.6° from
            // vertical, so the path never turns back.
            _dir = new Vector2(Random.Range(-3f, 3f), 1).normalized;
            yield return new WaitForSeconds(waitTime);
        }
    }

    IEnumerator AddNewPathPoints(float waitTime) {
        while (true) {
            AddNewPathPoint();
            yield return new WaitForSeconds(waitTime);
        }
    }

    void Start() {
        // Registers on the PanelManager escape stack before the map starts so the back action
        // reaches DoEscape.
        EnableEscape();
        StartMap();
    }

    void OnDestroy() {

        if (ManagerPersistent<PanelManager>.Instance != null) {
            ManagerPersistent<PanelManager>.Instance.RemoveLastObject(this);
        }
        // Resets the time scale so the next scene does not start frozen if this one was left while
        // paused.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Uses _path rather than Path so it can run inside the Path getter's first generation without
    /// recursing.
    /// </summary>
    void AddNewPathPoint() {
        Vector3 prevPoint;

        if (_path.Count == 0) {
            // The first point is one step from (0,-50,0), below the origin.
            prevPoint = new Vector3(0, -50, 0);
        } else {
            prevPoint = _path[_path.Count - 1];
        }

        // Eases the heading 10% toward the target per point, e.g. (0,1) toward (0.707,0.707)
        // becomes (0.071,0.971) before normalising and scaling to the point spacing.
        _prevDir = Vector2.Lerp(_prevDir, _dir, 0.1f);
        Vector2 finalDir = _prevDir.normalized * distanteBetween2Points;
        _path.Add(new Vector3(finalDir.x + prevPoint.x, finalDir.y + prevPoint.y, roadContainer.transform.position.z));
    }

    /// <summary>
    /// Adds frame time to _currentTime each frame until _isFinished is set, and idles frame by
    /// frame while paused.
    /// </summary>
    IEnumerator StartMapRoutine() {

        while (!_isFinished) {

            _currentTime += Time.deltaTime;

            if (!_isPaused) {
                yield return new WaitForEndOfFrame();
            } else {
                while (_isPaused) {
                    yield return new WaitForEndOfFrame();
                }
            }


        }
    }

    public void EnableEscape() {
        ManagerPersistent<PanelManager>.Instance.AddNewObject(this);
    }

    /// <summary>
    /// Before the race, back removes this from the escape stack and loads the car selection scene;
    /// during the race it only asks for the pause panel, and only when not already paused.
    /// </summary>
    public void DoEscape() {
        if (!_raceStarted) {
            ManagerPersistent<PanelManager>.Instance.RemoveLastObject(this);
            UnityEngine.SceneManagement.SceneManager.LoadScene("CarsSelection");
            Debug.Log("aici 2");
        } else {
            if (!_isPaused && evtShowPausePanel != null) {
                evtShowPausePanel();
            }

            Debug.Log("aici 3");
        }
    }
}
