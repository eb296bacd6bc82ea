using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;


/// <summary>
/// Class that will represent the simulator of the player's car
/// </summary>
public class CarPlayerSimulator : MovingEntity {
    #region Fields

    /// <summary>
    /// Transform of the parent GO of the wheels of the car
    /// </summary>
    [Header("For skiding")]
    public Transform[] wheels;
    [Header("Particles")]
    public ParticleSystem strifeParticles;
    public ParticleSystem speedUpParticles;
    public ParticleSystem shieldParticles;

    /// <summary>
    /// _strifeStarted keeps a second Strife coroutine from starting while one runs, and
    /// _strifeWaitGate spaces out restarts of the strife timer by 0.3 seconds.
    /// </summary>
    bool _strifeStarted, _strifeWaitGate, _speedUpStarted, _shieldStarted, _driftFading;
    /// <summary>
    /// Shields and speed-ups running; the car goes back to the PlayerCar layer when the last one
    /// ends.
    /// </summary>
    int _invisibleEffects;
    [SerializeField]
    float _strifeTimeRemaining;

    /// <summary>
    /// Bus and group names carry the unique car name, so each player car gets its own drift and
    /// engine buses that can be muted or faded without touching other sounds.
    /// </summary>
    string driftBusName;
    string driftGroupSoundName;
    Transform driftSound;
    string engineLoopBusName;
    string engineLoopGroupSoundName;
    Transform engineLoopSound;

    #endregion

    #region Methods

    /// <summary>
    /// Method that is called when the game object is set to enable, here the events are subscribed and the skids are started
    /// </summary>
    void OnEnable() {
        //Managers subscribing
        Manager<PowerUpsManager>.Instance.evtSpeedUp += SpeedUp;
        Manager<PowerUpsManager>.Instance.evtShieldUp += ShieldUp;
        Manager<PowerUpsManager>.Instance.evtBoosterShieldUp += StartBoosterShieldUp;
        Manager<PowerUpsManager>.Instance.evtStopAllEffects += StopAllEffects;

        Manager<PlayerCarManager>.Instance.evtCutGas += CutGas;
        Manager<PlayerCarManager>.Instance.evtResumeGas += ResumeGas;

        Manager<MapManager>.Instance.evtPauseRace += PauseRace;
        Manager<MapManager>.Instance.evtResumeRace += ResumeRace;
        Manager<MapManager>.Instance.evtStartRace += StartRace;

        Manager<TimeManager>.Instance.evtTimeOut += PauseRace;

        //Start skidding
        StartCoroutine(EnableSkids(wheels, Manager<MapManager>.Instance.breakSkidRoadPrefab, Manager<MapManager>.Instance.breakSkidsRoadContainerPrefab));
    }

    /// <summary>
    /// Each manager is null-checked because on shutdown a manager may be destroyed before this car
    /// is disabled.
    /// </summary>
    private void OnDisable() {
        //We should also avoid some possible errors related to some calls that might be executed when the game is shutting down. for example for the managers that might be already disposed, these kind of things should help for cleaning
        if (Manager<PowerUpsManager>.Instance != null) {
            Manager<PowerUpsManager>.Instance.evtSpeedUp -= SpeedUp;
            Manager<PowerUpsManager>.Instance.evtShieldUp -= ShieldUp;
            Manager<PowerUpsManager>.Instance.evtBoosterShieldUp -= StartBoosterShieldUp;
            Manager<PowerUpsManager>.Instance.evtStopAllEffects -= StopAllEffects;
        }
        if (Manager<PlayerCarManager>.Instance != null) {
            Manager<PlayerCarManager>.Instance.evtCutGas -= CutGas;
            Manager<PlayerCarManager>.Instance.evtResumeGas -= ResumeGas;
        }
        if (Manager<MapManager>.Instance != null) {
            Manager<MapManager>.Instance.evtPauseRace -= PauseRace;
            Manager<MapManager>.Instance.evtResumeRace -= ResumeRace;
            Manager<MapManager>.Instance.evtStartRace -= StartRace;
        }
        if (Manager<TimeManager>.Instance != null) {
            Manager<TimeManager>.Instance.evtTimeOut -= PauseRace;
        }
    }

    private void PauseRace() {
        //Muting the sounds
        MasterAudio.MuteBus(engineLoopBusName);
        MasterAudio.MuteBus(driftBusName);
    }

    private void ResumeRace() {
        //Unmuting the sounds
        MasterAudio.UnmuteBus(engineLoopBusName);
        MasterAudio.UnmuteBus(driftBusName);
    }

    private void StartRace() {
        //Unmuting the sounds
        MasterAudio.UnmuteBus(engineLoopBusName);
        MasterAudio.UnmuteBus(driftBusName);
        MasterAudio.PlaySound(engineLoopGroupSoundName);
    }

    private void ResumeGas() {
        _cutGas = false;
    }

    private void CutGas() {
        _cutGas = true;
    }

    private void ShieldUp() {
        StartCoroutine(DoShield(Manager<PlayerCarManager>.Instance.shieldDuration));
    }

    private void StartBoosterShieldUp() {
        StartCoroutine(DoBoosterShield());
    }

    private void StopAllEffects() {
        shieldParticles.Stop(true);
        speedUpParticles.Stop(true);
        strifeParticles.Stop(true);
    }

    private void SpeedUp(int obj) {
        StartCoroutine(DoSpeedUp(Manager<PlayerCarManager>.Instance.SpeedUpMod));
    }

    private void Start() {
        //Data
        Stats = Manager<PlayerCarManager>.Instance.CarStats;

        DriftAmount = Stats.driftAmount;
        MaxSpeed = Stats.maxSpeed;
        Acceleration = Stats.acceleration;
        Steering = Stats.steering;

        // CarID is post-incremented, so each player car gets a distinct name, for example
        // PlayerCar0 and then PlayerCar1, and the sound bus names built from it never collide.
        name = "PlayerCar" + Manager<MapManager>.Instance.CarID++;

        driftBusName = "DriftLoop" + name;
        driftGroupSoundName = "DriftLoop" + name;
        driftSound = CreateSound(Manager<PlayerCarManager>.Instance.driftLoop, driftBusName, driftGroupSoundName);
        
        engineLoopBusName = "EngineLoop" + name;
        engineLoopGroupSoundName = "EngineLoop" + name;
        engineLoopSound = CreateSound(Manager<PlayerCarManager>.Instance.engineLoopTraffic, engineLoopBusName, engineLoopGroupSoundName);
        Debug.Log("Player Car Play!!!!");
    }

    /// <summary>
    /// The shared DynamicSoundGroup asset has its busName and name overwritten before the group is
    /// created, so every call changes the asset passed in.
    /// </summary>
    private Transform CreateSound(DynamicSoundGroup dynamicSoundGroup, string busName, string soundGroupName) {
        MasterAudio.CreateBus(busName);
        dynamicSoundGroup.busName = busName;
        dynamicSoundGroup.name = soundGroupName;
        MasterAudio.CreateNewSoundGroup(dynamicSoundGroup, soundGroupName);
        return MasterAudio.GrabGroup(soundGroupName).transform;
    }

    private void OnCollisionEnter2D(Collision2D coll) {
        //Only when is hit by a traffic car
        if (coll.transform.position.y > transform.position.y) {
            StartCoroutine(JustCrashed(2));
            MasterAudio.StopBus(engineLoopBusName);
            MasterAudio.PlaySound("DriftCrashPlayer");
            MasterAudio.PlaySound("Crash");
            // The other car is pushed forward along its own up axis with twice the impact speed,
            // and the player is pushed backward with the plain impact speed.
            coll.transform.GetComponent<MovingEntity>().Rb2D.AddForce(coll.transform.up * coll.relativeVelocity.magnitude * 2, ForceMode2D.Impulse);
            Rb2D.AddForce(-transform.up * coll.relativeVelocity.magnitude, ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// The invulnerability box scales the collider size per axis, so for example a 1 by 2 collider
    /// with boxInvulnerability (1.5, 1.2) casts a 1.5 by 2.4 box. Any traffic car inside it is
    /// removed at once, and the method reports whether one was found.
    /// </summary>
    public bool DetectCollWithCars() {
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(Bc.size.x * Manager<PlayerCarManager>.Instance.boxInvulnerability.x, Bc.size.y * Manager<PlayerCarManager>.Instance.boxInvulnerability.y), transform.localEulerAngles.z, Vector2.zero, Mathf.Infinity, Manager<MapManager>.Instance.trafficMask);

        if (hit)
            DestroyHitCar(hit.transform);
        return hit;
    }

    public void DestroyHitCar(Transform coll) {
        CarTrafficSimulator hitCarSimu = coll.GetComponent<CarTrafficSimulator>();
        if (hitCarSimu != null) {
            hitCarSimu.DestroyThis();
        }
    }


    /// <summary>
    /// Method that is called at constant time intervals, before the physics is calculated, all the updates related to physics should be here
    /// </summary>
    protected override void FixedUpdate() {
        // CurrPointIndex of -1 marks a car that has not yet been placed on the path, so the first
        // physics step looks up the closest point and stores it as the starting index.
        if (CurrPointIndex == -1) {
            CurrPointIndex = Manager<MapManager>.Instance.GetClosestPathPoint(transform.position,1).index;
            InitialIndex = CurrPointIndex;
        }
        //This is to gain a lot of control in _justCrashed
        if (_justCrashed)
            _allowDrift = true;

        // The box starts one collider length ahead of the car's centre and is twice as long as the
        // car, so it detects traffic close in front, which triggers the strife boost.
        Vector3 front = transform.position + (Bc.size.y * transform.up); //Front of the car

        RaycastHit2D trafficHit = Physics2D.BoxCast(front, new Vector2(Bc.size.x, Bc.size.y*2), transform.localEulerAngles.z, Vector2.zero, Mathf.Infinity, Manager<MapManager>.Instance.trafficMask);

        // Strife does not start during a crash or a speed up, and the wait gate allows at most one
        // restart every 0.3 seconds. A repeat hit only refills _strifeTimeRemaining, so the
        // running Strife coroutine lasts longer.
        if (trafficHit && !_justCrashed && !_speedUpStarted && !_strifeWaitGate) {
            _strifeTimeRemaining = Manager<PlayerCarManager>.Instance.StrifeSpeedMod.duration;
            MasterAudio.PlaySound("Strife");
            Manager<PowerUpsManager>.Instance.StrifeStarted();
            if (!_strifeStarted)
                StartCoroutine(Strife(Manager<PlayerCarManager>.Instance.StrifeSpeedMod));
            StartCoroutine(StrifeWaitGate(0.3f));            
        }

        base.FixedUpdate();

        Manager<MapManager>.Instance.UpdatePlayerPathPointIndex(Manager<MapManager>.Instance.GetClosestPathPoint(transform.position, CurrPointIndex));

        //Updating sounds
        if (_justCrashed) {
            // A bus volume of 0 serves as the flag for "sound stopped", so the engine loop is
            // stopped once per crash and restarted once when the crash ends.
            if (MasterAudio.GrabBusByName(engineLoopBusName).volume != 0) {
                MasterAudio.StopBus(engineLoopBusName);
                MasterAudio.GrabBusByName(engineLoopBusName).volume = 0f;
            }
        } else if (MasterAudio.GrabBusByName(engineLoopBusName).volume == 0) {
            MasterAudio.GrabBusByName(engineLoopBusName).volume = 1;
            MasterAudio.PlaySound(engineLoopGroupSoundName);
        }

        if (_allowDrift) {
            //Updating sounds
            if (MasterAudio.GrabBusByName(driftBusName).volume == 0) {
                MasterAudio.GrabBusByName(driftBusName).volume = 1;
                MasterAudio.PlaySound(driftGroupSoundName);
            }
        } else if (MasterAudio.GrabBusByName(driftBusName).volume != 0 && !_driftFading) { 
            // The drift bus fades to 0 over half a second, and StopDriftLoop then stops it
            // and pins the volume at 0, so the next drift restarts the loop. The fade starts once.
            _driftFading = true;
            MasterAudio.FadeBusToVolume(driftBusName, 0, 0.5f, StopDriftLoop);
        }
    }

    private void Update() {
        // Sound sources follow the car in x and y but keep the camera's z, so distance attenuation
        // depends only on the position on the road plane.
        driftSound.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
        engineLoopSound.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
    }

    void StopDriftLoop() {
        MasterAudio.StopBus(driftBusName);
        MasterAudio.GrabBusByName(driftBusName).volume = 0;
        _driftFading = false;
    }

    IEnumerator StrifeWaitGate(float v) {
        _strifeWaitGate = true;
        yield return new WaitForSeconds(v);
        _strifeWaitGate = false;
    }

    /// <summary>
    /// The strife modifiers apply until the remaining time runs out or the car crashes; either way
    /// the base stats are restored, unless a speed up is running, and StrifeEnded is raised.
    /// </summary>
    IEnumerator Strife(SpeedMod speedMod) {
        _strifeStarted = true;
        strifeParticles.Play();
        Acceleration = speedMod.acceleration;
        MaxSpeed = speedMod.maxSpeed;
        Steering = speedMod.steering;
        // Strife halves drift from the base stats, not from the current value, so overlapping
        // effects do not compound.
        DriftAmount = Stats.driftAmount / 2;
        DumpDrift = 0.7f;
        while (_strifeTimeRemaining > 0 && !_justCrashed) {
            _strifeTimeRemaining -= Time.deltaTime;
            // Progress is reported as a fraction from 1 down to 0 of the configured duration, for
            // example 0.5 after half of a 4 second strife.
            Manager<PowerUpsManager>.Instance.StrifeTimeUpdate(_strifeTimeRemaining/ Manager<PlayerCarManager>.Instance.StrifeSpeedMod.duration);
            yield return new WaitForFixedUpdate();
        }
        strifeParticles.Stop(); //Si me chocan durante el strife, igual debo dejar de hacer las particulas
        if (!_speedUpStarted) {
            Acceleration = Stats.acceleration;
            MaxSpeed = Stats.maxSpeed;
            Steering = Stats.steering;
            DriftAmount = Stats.driftAmount;
            DumpDrift = 1f;
        }
        _strifeStarted = false;
        Manager<PowerUpsManager>.Instance.StrifeEnded();
    }

    /// <summary>
    /// During a speed up the car is moved to the Invisible layer and clears traffic with the box
    /// cast each physics step. It leaves at once at the boosted max speed with drift disabled.
    /// </summary>
    IEnumerator DoSpeedUp(SpeedMod speedMod) {
        _speedUpStarted = true;
        speedUpParticles.gameObject.SetActive(true);
        speedUpParticles.Play();
        Manager<PowerUpsManager>.Instance.StartBlinkEffectsCamera(speedMod.duration, 0.1f);
        Acceleration = speedMod.acceleration;
        MaxSpeed = speedMod.maxSpeed;
        Steering = speedMod.steering;
        DumpDrift = 0f;
        DriftAmount = 0f;
        Rb2D.velocity = MaxSpeed * transform.up;
        // The layer must go back to PlayerCar when the last shield or speed up ends, or the car
        // stays out of regular collisions.
        gameObject.layer = LayerMask.NameToLayer("Invisible");
        _invisibleEffects++;
        Acceleration = speedMod.acceleration;
        MaxSpeed = speedMod.maxSpeed;
        float timePassed = 0;
        while (timePassed < speedMod.duration) {
            timePassed += Time.deltaTime;
            DetectCollWithCars();
            yield return new WaitForFixedUpdate();
        }
        if (--_invisibleEffects == 0)
            gameObject.layer = LayerMask.NameToLayer("PlayerCar");
        speedUpParticles.Stop();
        speedUpParticles.gameObject.SetActive(false);
        Acceleration = Stats.acceleration;
        MaxSpeed = Stats.maxSpeed;
        Steering = Stats.steering;
        DumpDrift = 1f;
        DriftAmount = Stats.driftAmount;
        _speedUpStarted = false;
        Manager<PowerUpsManager>.Instance.SpeedUpEnded();
    }

    IEnumerator DoShield(float duration) {
        _shieldStarted = true;
        Manager<PowerUpsManager>.Instance.StartBlinkEffectsCamera(duration, 0.1f);
        shieldParticles.gameObject.SetActive(true);
        shieldParticles.Play();
        gameObject.layer = LayerMask.NameToLayer("Invisible");
        _invisibleEffects++;
        float timePassed = 0;
        while (timePassed < duration) {
            timePassed += Time.deltaTime;
            DetectCollWithCars();
            yield return new WaitForFixedUpdate();
        }
        if (--_invisibleEffects == 0)
            gameObject.layer = LayerMask.NameToLayer("PlayerCar");
        shieldParticles.Stop();
        shieldParticles.gameObject.SetActive(false);
        Manager<PowerUpsManager>.Instance.ShieldEnded();
        _shieldStarted = false;
    }

    /// <summary>
    /// The booster shield has no timer. It lasts until it destroys one car or the car crashes, then
    /// stays on half a second longer so the car can clear the wreck.
    /// </summary>
    IEnumerator DoBoosterShield() {
        _shieldStarted = true;
        shieldParticles.gameObject.SetActive(true);
        shieldParticles.Play();
        gameObject.layer = LayerMask.NameToLayer("Invisible");
        _invisibleEffects++;
        while (!_justCrashed) {
            if (DetectCollWithCars())
                break;
            else
                yield return new WaitForFixedUpdate();
        }
        //Esperamos un poco mas para asegurarse que hayan superado el coche
        yield return new WaitForSeconds(0.5f);
        if (--_invisibleEffects == 0)
            gameObject.layer = LayerMask.NameToLayer("PlayerCar");
        shieldParticles.Stop();
        shieldParticles.gameObject.SetActive(false);
        Manager<PowerUpsManager>.Instance.ShieldEnded();
        _shieldStarted = false;
    }

    private void SetParticleAlpha(ParticleSystem particle, float a) {
        SetParticleColor(particle, a);
        //For the children
        ParticleSystem[] particleChildren = particle.transform.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particleChildren.Length; i++) {
            SetParticleColor(particleChildren[i], a);
        }
    }

    /// <summary>
    /// Only particles alive at this moment are recolored; particles emitted afterwards keep their
    /// original alpha.
    /// </summary>
    private void SetParticleColor(ParticleSystem p, float a) {
        ParticleSystem.Particle[] particleArray = new ParticleSystem.Particle[p.particleCount];
        p.GetParticles(particleArray);
        for (int i = 0; i < particleArray.Length; i++) {
            particleArray[i].startColor = new Color(particleArray[i].startColor.r, particleArray[i].startColor.g, particleArray[i].startColor.b, a);
        }
        p.SetParticles(particleArray, p.particleCount);
    }

    #endregion
}
