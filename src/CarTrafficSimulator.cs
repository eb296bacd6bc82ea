/*
 * Drives one AI traffic car on top of MovingEntity's lane-following physics. Each physics step it
 * checks a box ahead of the car for other traffic to decide on braking, and while a crash is
 * active it raises the speed cap and shows smoke. It also strips sideways velocity and disables
 * the car once it falls seven path points behind the player. Collisions start a one-second crash
 * window, and a hit from the player car also triggers a random lane change. Race and timer event
 * handlers are attached on enable and detached on disable.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class CarTrafficSimulator : MovingEntity
{
    [Header("For skiding")]
    public Transform[] wheels;

    [Header("Particles")]
    public ParticleSystem smoke;
    public ParticleSystem sparks;

    private bool _timeOut;
    private string driftBusName;
    private string driftGroupSoundName;
    private Transform driftSound;
    private string engineLoopBusName;
    private string engineLoopGroupSoundName;
    private Transform engineLoopSound;

    public override void Enable()
    {
        smoke.Stop();
        sparks.Stop();
        base.Enable();
        ResumeRace();
    }

    public override void Disable()
    {
        base.Disable();
        PauseRace();
    }

    void OnEnable()
    {
        // Deactivating the GameObject stops its coroutines, so each activation starts a fresh skid
        // loop for the wheels assigned under the skid header.
        StartCoroutine(EnableSkids(wheels, Manager<MapManager>.Instance.breakSkidRoadPrefab, Manager<MapManager>.Instance.breakSkidsRoadContainerPrefab));

        Manager<MapManager>.Instance.evtPauseRace += PauseRace;
        Manager<MapManager>.Instance.evtResumeRace += ResumeRace;
        Manager<MapManager>.Instance.evtStartRace += StartRace;

        Manager<TimeManager>.Instance.evtTimeOut += PauseRace;
    }

    void OnDisable()
    {
        // Each manager instance is checked for null before unsubscribing, so disabling the car
        // does not fail when a manager is gone.
        if (Manager<MapManager>.Instance != null)
        {
            Manager<MapManager>.Instance.evtPauseRace -= PauseRace;
            Manager<MapManager>.Instance.evtResumeRace -= ResumeRace;
            Manager<MapManager>.Instance.evtStartRace -= StartRace;
        }
        if (Manager<TimeManager>.Instance != null)
        {
            Manager<TimeManager>.Instance.evtTimeOut -= PauseRace;
        }
    }

    void PauseRace()
    {
    }

    void ResumeRace()
    {
    }

    void StartRace()
    {
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Any collision starts a one-second crash window; during it the base step applies neither
        // gas nor brake, and this class doubles the speed cap and plays smoke.
        StartCoroutine(JustCrashed(1.0f));
        if (coll.gameObject == Manager<PlayerCarManager>.Instance.Car.gameObject)
        {
            ChangeLaneAtRandom();
        }
    }

    void Start()
    {
        // CarID is post-incremented, so this car takes the counter's current value and the next
        // car gets the following one.
        name = "TrafficCar" + Manager<MapManager>.Instance.CarID++;
    }

    Transform CreateSound(DynamicSoundGroup dynamicSoundGroup, string busName, string soundGroupName)
    {
        MasterAudio.CreateBus(busName, false);
        dynamicSoundGroup.busName = busName;
        dynamicSoundGroup.name = soundGroupName;

        return MasterAudio.CreateNewSoundGroup(dynamicSoundGroup, soundGroupName, false);
    }

    protected override void FixedUpdate()
    {
        // The probe box has the collider's size and is centred two collider heights ahead along
        // the car's up axis; with a zero direction the cast does not sweep, so it finds traffic
        // cars overlapping that box.
        Vector3 debugPos = transform.position + 2 * Bc.size.y * transform.up;

        RaycastHit2D hit = Physics2D.BoxCast(debugPos, new Vector2(Bc.size.x, Bc.size.y), transform.localEulerAngles.z, Vector2.zero, float.PositiveInfinity, Manager<TrafficManager>.Instance.trafficCarsMask);
        Debug.DrawLine(transform.position, debugPos, Color.green);
        hitBreak = hit;
        if (_justCrashed)
        {
            MaxSpeed = Stats.maxSpeed * 2.0f;
            if (smoke.isStopped)
            {
                smoke.Play();
            }
        }
        else
        {
            MaxSpeed = Stats.maxSpeed;
            if (smoke.isPlaying)
            {
                smoke.Stop();
            }
        }
        base.FixedUpdate();

        // The base step only sets _allowDrift outside a crash, so it is forced on here to keep
        // skid marks coming while crashed.
        if (_justCrashed)
        {
            _allowDrift = true;
        }

        Rb2D.velocity = ForwardVelocity();

        // -1 means no path point has been matched yet; otherwise a car more than seven points
        // behind the player is disabled, e.g. player at 20 and car at 12 gives 12 < 13.
        if (CurrPointIndex != -1 && CurrPointIndex < Manager<PlayerCarManager>.Instance.Car.CurrPointIndex - 7)
        {
            Disable();
        }
    }

    void StopDriftLoopTraffic()
    {
        MasterAudio.StopBus(driftBusName);
        MasterAudio.GrabBusByName(driftBusName).volume = 0;
    }

    public void DestroyThis()
    {
        smoke.Play();
        _allowDrift = true;
        Rb2D.AddForce(transform.up * 3.0f, ForceMode2D.Impulse);

        // Mathf.Sign returns 1 for zero and positive values, so the lane grows by 5 (lane 3
        // becomes 8), which puts the steering target six lane widths right of lane 2 and drives
        // the car off the road.
        _currentLaneIndex += (int) Mathf.Sign(_currentLaneIndex) * 5;
        CurrPointIndex += 5;
        StartCoroutine(DisableCarIn(2.0f));
    }

    IEnumerator DisableCarIn(float time)
    {
        yield return new WaitForSeconds(time);
        // Only the flag is set after the delay: base steering stops, but the object stays active
        // and is not moved into the disable list.
        _isDisabled = true;
    }

    void OnDestroy()
    {
    }
}
