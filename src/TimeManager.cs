using System.Collections;
using UnityEngine;

/// <summary>
/// Class that will handle all the time related methods, seconds left to start the lap, and the timing of the lap as well
/// </summary>
public class TimeManager : Manager<TimeManager> {
    #region Fields

    /// <summary>
    /// Amount of seconds to wait to notify the outside that the lap is over, when the time is out
    /// </summary>
    public float timeToWaitBeforeEndRace;

    [SerializeField]
    float _timeLeft;

    #endregion

    #region Events

    /// <summary>
    /// Event of what occurs when the time left is out
    /// </summary>
    public event System.Action evtTimeOut;

    /// <summary>
    /// Event that is call when the player passes a checkpoint, and has available extra time
    /// </summary>
    public event System.Action<float> evtTimeAdded;

    public event System.Action evtTimeIsRunningOut;

    #endregion

    #region Properties

    /// <summary>
    /// Gets and sets the time left to overtake all the cars
    /// </summary>
    public float TimeLeft {
        get { return _timeLeft;  }
        set {_timeLeft = value; }
    }
    #endregion

    #region Methods

    private void OnEnable() {
        //Subscribing
        Manager<MapManager>.Instance.evtCheckpointPassed += CheckpointPassed;
        Manager<MapManager>.Instance.evtStartRace += StartRace;
        Manager<MapManager>.Instance.evtResumeRace += ResumeRace;

        Manager<MapManager>.Instance.evtContinueRace += ContinueRace;

    }

    private void ContinueRace() {
        StartCoroutine(CountDown());
    }


    private void OnDisable() {
        //Unsubscribing
        Manager<MapManager>.Instance.evtCheckpointPassed -= CheckpointPassed;
        Manager<MapManager>.Instance.evtStartRace -= StartRace;
        Manager<MapManager>.Instance.evtResumeRace -= ResumeRace;

        Manager<MapManager>.Instance.evtContinueRace -= ContinueRace;
    }

    private void StartRace() {
        //Setting the time
        TimeLeft = Manager<MapManager>.Instance.CheckPointData.startTime;
        // The start adds the checkpoint bonus once on top of startTime. For example, startTime 20
        // with additionalTime 10 begins at 30 seconds.
        CheckpointPassed(); //Since at the start race, we must add the same amount of time
        StartCoroutine(CountDown());
    }

    private void ResumeRace() {
        if (evtTimeAdded != null)
            evtTimeAdded(TimeLeft);
    }

    private void CheckpointPassed() {
        //Adding time
        TimeLeft += Manager<MapManager>.Instance.CheckPointData.additionalTime;
        if (evtTimeAdded != null)
            evtTimeAdded(TimeLeft);
    }

    #endregion

    private void Start() {
    }

    /// <summary>
    /// Pauses stop the countdown without losing time. Once time reaches zero, gas is cut, and if
    /// time is added during the grace period the countdown restarts instead of ending the race.
    /// </summary>
    IEnumerator CountDown() {
        Manager<PlayerCarManager>.Instance.ResumeGas();
        //Phase: Count down as long as is positive
        while (_timeLeft > 0) {
            TimeLeft -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
            while (Manager<MapManager>.Instance.IsPaused)
                yield return new WaitForEndOfFrame();
            // While TimeLeft is under 3 this event fires every frame, not just once.
            if (TimeLeft < 3 && evtTimeIsRunningOut!=null)
                evtTimeIsRunningOut();
        }

        //Phase: When the time finally is out

        //Esperar x segundos y terminar la carrera
        float waitTime = 0;
        Manager<PlayerCarManager>.Instance.CutGas();
        while (waitTime < timeToWaitBeforeEndRace) {
            waitTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            //Pero si durante este tiempo me reviven la vida, vuelvo a correr
            if (_timeLeft > 0)
            {
                StartCoroutine(CountDown());
                yield break;
            }
        }
        
        // The race ends only after the full grace period with no time added: the map pauses,
        // progress is saved, and then timeout listeners run.
        Manager<MapManager>.Instance.Pause();
        Manager<MapManager>.Instance.SaveCoinsDistanceAndXP();
        if (evtTimeOut != null)
            evtTimeOut();
    }
}
