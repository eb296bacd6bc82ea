/*
 * Connects game events to sound playback by group names set on the fields. On pause the "Other"
 * and "PowerUpLoop" buses are muted and unmuted on resume, while checkpoint, shield, speed-up and
 * time-out cues first stop both buses so the new cue is not layered over them. OnEnable subscribes
 * to MapManager, PowerUpsManager and TimeManager, so their instances must exist by then.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SoundManager : Manager<SoundManager> {

    [SoundGroupAttribute]
    public string coinCollected = "CoinCollected";

    [SoundGroupAttribute]
    public string boltCollected = "SpeedUpCollected";

    [SoundGroupAttribute]
    public string shieldUp = "ShieldUp";

    [SoundGroupAttribute]
    public string speedUp = "SpeedUp";

    [SoundGroupAttribute]
    public string checkpointReached = "CheckpointReached";

    [SoundGroupAttribute]
    public string timesIsRunningOut = "TimeIsRunningOut";

    [SoundGroupAttribute]
    public string timeOut = "TimeOut";

    /// <summary>
    /// Both power-up end events share EndPowerUpLoop, which stops the whole loop bus whichever
    /// power-up ended.
    /// </summary>
    void OnEnable() {
        Manager<MapManager>.Instance.evtNewCoin += NewCoinCollected;
        Manager<PowerUpsManager>.Instance.evtBoltAdded += BoltAdded;
        Manager<PowerUpsManager>.Instance.evtShieldUp += ShieldUp;
        Manager<PowerUpsManager>.Instance.evtSpeedUp += SpeedUp;
        Manager<PowerUpsManager>.Instance.evtShieldUpEnded += EndPowerUpLoop;
        Manager<PowerUpsManager>.Instance.evtSpeedUpEnded += EndPowerUpLoop;
        Manager<MapManager>.Instance.evtCheckpointPassed += CheckpointPassed;
        Manager<MapManager>.Instance.evtPauseRace += Paused;
        Manager<MapManager>.Instance.evtResumeRace += Resume;

        Manager<TimeManager>.Instance.evtTimeIsRunningOut += TimeIsRunningOut;
        Manager<TimeManager>.instance.evtTimeOut += TimeOut;
    }

    /// <summary>
    /// Pausing mutes instead of stopping, so looping power-up sounds carry on once unmuted here.
    /// </summary>
    private void Resume() {
        MasterAudio.UnmuteBus("Other");
        MasterAudio.UnmuteBus("PowerUpLoop");
    }

    private void Paused() {
        MasterAudio.MuteBus("Other");
        MasterAudio.MuteBus("PowerUpLoop");
    }

    private void EndPowerUpLoop() {
        MasterAudio.StopBus("PowerUpLoop");
    }

    private void TimeOut() {
        MasterAudio.StopBus("Other");
        MasterAudio.StopBus("PowerUpLoop");
        MasterAudio.PlaySound(timeOut);
    }

    private void TimeIsRunningOut() {
        MasterAudio.PlaySound(timesIsRunningOut);
    }

    private void CheckpointPassed() {
        MasterAudio.StopBus("Other");
        MasterAudio.StopBus("PowerUpLoop");
        MasterAudio.PlaySound(checkpointReached);
    }

    private void ShieldUp() {
        MasterAudio.StopBus("Other");
        MasterAudio.StopBus("PowerUpLoop");
        MasterAudio.PlaySound(shieldUp);
    }

    private void SpeedUp(int obj) {
        MasterAudio.StopBus("Other");
        MasterAudio.StopBus("PowerUpLoop");
        MasterAudio.PlaySound(speedUp);
    }

    private void BoltAdded() {
        MasterAudio.PlaySound(boltCollected);
    }

    /// <summary>
    /// The coin total argument is ignored; every coin event plays the same sound.
    /// </summary>
    private void NewCoinCollected(int obj) {
        MasterAudio.PlaySound(coinCollected);
    }
}
