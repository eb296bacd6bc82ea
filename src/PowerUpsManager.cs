/*
 * Event hub for race power-ups. It counts collected bolts into speed boosts, tracks strife combos,
 * and raises shield, speed and effect events that other components act on. Booster flags are
 * chosen before a race; when MapManager starts the race, StartRace applies them after a short
 * delay and copies the coin and XP flags into progress. It also spawns the coin magnet on the
 * player's car and runs the effects-camera blink sequence.
 */
using UnityEngine;
using System.Collections;
using System;

public class PowerUpsManager : Manager<PowerUpsManager>
    {
    public event Action<int> evtNoOfBoltsUpdated;

    public event Action evtBoltAdded;

    public event Action<int> evtSpeedUp;

    public event Action evtShieldUp;

    public event Action evtBoosterShieldUp;

    public event Action evtSpeedUpEnded;
    public event Action evtShieldUpEnded;

    public event Action<int> evtStrifeStarted;
    public event Action evtStrifeEnded;
    public event Action<float> evtStrifeTimeUpdate;

    public event Action evtStopAllEffects;

    /// <summary>
    /// Number of strife starts since the last StrifeEnded; passed to listeners as the combo count.
    /// </summary>
    int strifeComboCounter;

    /// <summary>
    /// Price and description of one booster as set in the inspector; currency says what it is paid
    /// with.
    /// </summary>
    [Serializable]
    public class BoosterInfo
    {
        public Currency currency;

        public int price;

        public string description;
    }

    //INSPECTOR
    #region INSPECTOR

    [Header("Boosters")]
    public BoosterInfo boosterShield;
    public BoosterInfo boosterTime;
    public BoosterInfo boosterXP;
    public BoosterInfo boosterCoins;
    public BoosterInfo boosterSpeedUp;

    [Header("Others")]
    public float timeBeforeBoostKicksIn = 0.3f;


    #endregion

    //LOGIC
    #region STANDARD METHODS

    public event Action evtBoosterFreeShield;
    public event Action evtBoosterFreeTime;
    public event Action evtBoosterFreeCoins;
    public event Action evtBoosterFreeXP;
    public event Action evtBoosterFreeSpeed;

    bool hasBoosterShield;
    bool hasBoosterTime;
    bool hasBoosterXP;
    bool hasBoosterCoins;
    bool hasBoosterSpeedUp;

    public bool HasBoosterShield
    {
        get
        {
            return hasBoosterShield;
        }

        set
        {
            hasBoosterShield = value;
        }
    }

    public bool HasBoosterTime
    {
        get
        {
            return hasBoosterTime;
        }

        set
        {
            hasBoosterTime = value;
        }
    }

    /// <summary>
    /// Unlike the shield, time and speed flags, the XP and coin flags are also written to progress
    /// whenever they change.
    /// </summary>
    public bool HasBoosterXP
    {
        get
        {
            return hasBoosterXP;
        }

        set
        {
            ManagerPersistent<DataManager>.Instance.Progress.hasBoosterXP = value;
            hasBoosterXP = value;
        }
    }

    public bool HasBoosterCoins
    {
        get
        {
            return hasBoosterCoins;
        }

        set
        {
            ManagerPersistent<DataManager>.Instance.Progress.hasBoosterCoins = value;
            hasBoosterCoins = value;
        }
    }

    public bool HasBoosterSpeedUp
    {
        get
        {
            return hasBoosterSpeedUp;
        }

        set
        {
            hasBoosterSpeedUp = value;
        }
    }

    int _noOfBolts;

    public int NoOfBolts
    {
        get
        {
            return _noOfBolts;
        }

        set
        {
            _noOfBolts = value;
        }
    }

    /// <summary>
    /// Grants at most one free booster per call: the shield if missing, else the speed-up, else
    /// nothing. The flags are set directly, bypassing the property setters.
    /// </summary>
    public void FreeBoosters() {
        if (!hasBoosterShield) {

            hasBoosterShield = true;

            if (evtBoosterFreeShield != null) {
                evtBoosterFreeShield();
            }

            return;
        }

        if (!hasBoosterSpeedUp) {

            hasBoosterSpeedUp = true;

            if (evtBoosterFreeSpeed != null) {
                evtBoosterFreeSpeed();
            }

            return;
        }

    }

    /// <summary>
    /// Example: three starts in a row send 1, 2 and 3, and after StrifeEnded the next start sends 1
    /// again.
    /// </summary>
    public void StrifeStarted()
    {
        strifeComboCounter++;
        if (evtStrifeStarted != null)
        {
            evtStrifeStarted(strifeComboCounter);
        }
    }


    public void StrifeTimeUpdate(float f)
    {
        if (evtStrifeTimeUpdate != null)
        {
            evtStrifeTimeUpdate(f);
        }
    }

    public void StrifeEnded()
    {
        strifeComboCounter = 0;
        if (evtStrifeEnded != null)
        {
            evtStrifeEnded();
        }
    }

    public void SpeedUpEnded()
    {
        if (evtSpeedUpEnded != null)
        {
            evtSpeedUpEnded();
        }
    }

    public void ShieldEnded()
    {
        if (evtShieldUpEnded != null)
        {
            evtShieldUpEnded();
        }
    }


    /// <summary>
    /// Example: at 2 bolts, collecting one raises evtBoltAdded, then evtNoOfBoltsUpdated(3) and
    /// evtSpeedUp(3), resets the count to 0 and reports 0. Below 3, only the new count is reported.
    /// </summary>
    public void AddSpeedUp()
    {
        if (evtBoltAdded != null)
        {
            evtBoltAdded();
        }

        NoOfBolts++;

		if (NoOfBolts >= 3)
		{

			if (evtNoOfBoltsUpdated != null)
			{
				evtNoOfBoltsUpdated (NoOfBolts);
			}

			if (evtSpeedUp != null)
			{
				evtSpeedUp (NoOfBolts);
			}
			NoOfBolts = 0;
		}

		if (evtNoOfBoltsUpdated != null)
		{
			evtNoOfBoltsUpdated (NoOfBolts);
		}
    }

    public void AddShield()
    {
        if (evtShieldUp != null)
        {
            evtShieldUp();
        }
    }


    public void StartBlinkEffectsCamera(float time, float timeToBlink)
    {
        StartCoroutine(BlinkEffectsCamera(time, timeToBlink));
    }

    /// <summary>
    /// Instantiates the coin attractor prefab as a child of the player's car at its origin; the
    /// Vector2 zero becomes a Vector3 with z 0. Each call adds another attractor.
    /// </summary>
    public void AddMagnet()
    {
        GameObject go = Instantiate(Manager<PlayerCarManager>.Instance.coinAttractorPrefab) as GameObject;

        go.transform.parent = Manager<PlayerCarManager>.Instance.Car.gameObject.transform;
        go.transform.localPosition = Vector2.zero;
    }

    void OnEnable()
    {
        Manager<MapManager>.Instance.evtStartRace += StartRace;
    }

    /// <summary>
    /// MapManager may already be destroyed when this object is disabled, hence the null check.
    /// </summary>
    void OnDisable()
    {
        if (Manager<MapManager>.Instance != null)
        {
            Manager<MapManager>.Instance.evtStartRace -= StartRace;
        }
    }


    /// <summary>
    /// Sends the current bolt count first so displays start in sync.
    /// </summary>
    void StartRace()
    {

        if (evtNoOfBoltsUpdated != null)
        {
            evtNoOfBoltsUpdated(NoOfBolts);
        }

        if (HasBoosterShield)
        {
            StartCoroutine(WaitABitAndShieldUp());
        }

        if (HasBoosterSpeedUp)
        {
            StartCoroutine(WaitABitAndBoostUp());
        }

        // The time booster adds 1 to the checkpoint's additionalTime.
        if (HasBoosterTime) {
                Manager<MapManager>.Instance.CheckPointData.additionalTime += 1;
        }

        // Copies the coin and XP flags so progress matches the booster state at race start.
        ManagerPersistent<DataManager>.Instance.Progress.hasBoosterCoins = HasBoosterCoins;
        ManagerPersistent<DataManager>.Instance.Progress.hasBoosterXP = HasBoosterXP;
    }

    IEnumerator WaitABitAndShieldUp()
    {
        yield return new WaitForSeconds(timeBeforeBoostKicksIn);

        if (evtBoosterShieldUp != null)
        {
            evtBoosterShieldUp();
        }
        Debug.Log("Shield BOOOOOOSTER!");
    }

    IEnumerator WaitABitAndBoostUp()
    {
        yield return new WaitForSeconds(timeBeforeBoostKicksIn);

        // Sends the current bolt count, not a fixed value, as the boost argument.
        if (evtSpeedUp != null)
        {
            evtSpeedUp(NoOfBolts);
        }
    }

    /// <summary>
    /// Shows the effects camera steadily for 70% of time, then toggles it every timeToBlink, and
    /// finally leaves it on and raises evtStopAllEffects. Example: time 10 and timeToBlink 0.5 give
    /// 7 s steady, then 3 / 0.5 = 6 steps: on, off, on, off, on, off. The cast truncates, so a
    /// leftover shorter than timeToBlink is skipped. Each wait counts frame time, so a phase ends
    /// on the first frame past its length.
    /// </summary>
    IEnumerator BlinkEffectsCamera(float time, float timeToBlink)
    {
        float firstPart = 0.7f * time;

        Manager<GUIManager>.Instance.effectsCamera.gameObject.SetActive(true);
        float timePassed = firstPart;

        while (timePassed > 0.0f)
        {
            timePassed -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        float secondPart = time - firstPart;

        int n = (int)(secondPart / timeToBlink);

        for (int i = 0; i < n; i++)
        {
            Manager<GUIManager>.Instance.effectsCamera.gameObject.SetActive(i % 2 == 0);

            float t = timeToBlink;

            while (t > 0.0f)
            {
                t -= Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }

        Manager<GUIManager>.Instance.effectsCamera.gameObject.SetActive(true);

        if (evtStopAllEffects != null)
        {
            evtStopAllEffects();
        }
    }

    #endregion
   


}
