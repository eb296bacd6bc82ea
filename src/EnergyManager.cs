/*
 * Keeps the player's energy count in the shared progress data. It refills energy by elapsed time
 * whenever the level is read, spends one unit per call and sells packs for gems. Every read of
 * EnergyLevel can recharge, save and raise evtEnergyUpdated, so the getter has side effects and
 * refreshes the cached _energyLevel that EatOneEnergy and the events rely on. A freeze flag, also
 * persisted, stops spending and lifts itself after twelve hours. Panels are not drawn here:
 * listeners of the show and hide events do that.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnergyManager : ManagerPersistent<EnergyManager> {

        public event Action evtShowPanel;
        public event Action evtHidePanel;
        public event Action evtEnergyIsFreezed;

        public event Action<int> evtEnergyUpdated;

        /// <summary>
        /// Reads and writes the persisted freeze flag. Setting it saves progress and notifies
        /// listeners with the cached level, which is only as current as the last EnergyLevel read.
        /// </summary>
        public bool IsEnergyFreezed {
        get {
                return ManagerPersistent<DataManager>.Instance.Progress.isEnergyFreezed;
        }
        set {

                // Only freezing stamps the time, and the EnergyLevel getter measures the
                // twelve-hour limit from that stamp; unfreezing leaves the stamp as it was.
                if (value) {
                        ManagerPersistent<DataManager>.Instance.Progress.isEnergyFreezed = value;
                        ManagerPersistent<DataManager>.Instance.Progress.dateWhenWasFreezed = DateTimeOffset.Now;
                } else {
                        ManagerPersistent<DataManager>.Instance.Progress.isEnergyFreezed = value;
                }

                ManagerPersistent<DataManager>.Instance.ExportProgress();

                if (evtEnergyUpdated != null) {
                        evtEnergyUpdated(_energyLevel);
                }
        }
}

        public List<EnergyPack> packs;
        public int MaxEnergyLevel {
        get {
                return ManagerPersistent<DataManager>.Instance.Progress.energyMaxLevel;
        }
}

/// <summary>
/// Spends one unit unless energy is frozen or already at zero, and stamps the time of use, which
/// restarts the recharge clock read by the EnergyLevel getter.
/// </summary>
public void EatOneEnergy () {

    if (IsEnergyFreezed)
        return;

    // Reading EnergyLevel first applies any pending recharge and loads _energyLevel, so the
    // decrement below works on the refreshed value; reading _energyLevel directly would skip that
    // step.
    if (EnergyLevel > 0) {

                _energyLevel--;
                ManagerPersistent<DataManager>.Instance.Progress.energyLevel = _energyLevel;
                ManagerPersistent<DataManager>.Instance.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now;
                ManagerPersistent<DataManager>.Instance.ExportProgress();

                if (evtEnergyUpdated != null) {
                        evtEnergyUpdated(_energyLevel);
                }
        }

}

/// <summary>
/// Cache of the last level read or written; the update events pass this value.
/// </summary>
int _energyLevel = 0;
public int EnergyLevel {
        get {

                // Starts from the stored count, then adds whole recharge intervals elapsed since
                // energy was last spent or recharged.
                _energyLevel = ManagerPersistent<DataManager>.Instance.Progress.energyLevel;

                if (_energyLevel < MaxEnergyLevel) {
                        TimeSpan diff = DateTimeOffset.Now.Subtract(ManagerPersistent<DataManager>.Instance.Progress.lastTimeWhenEnergyUsed);

                        // Example: with secondsToRechargeEnery at 300 and 750 s elapsed, 2 units
                        // are added and the clock is reset to now, so the remaining 150 s are not
                        // kept for the next read.
                        if (diff.TotalSeconds > ManagerPersistent<DataManager>.Instance.secondsToRechargeEnery) {
                                _energyLevel += (int)(diff.TotalSeconds / ManagerPersistent<DataManager>.Instance.secondsToRechargeEnery);

                                // Clamps to the range 0 to MaxEnergyLevel, so a long absence
                                // cannot overfill.
                                _energyLevel = Math.Max(0, Math.Min(MaxEnergyLevel, _energyLevel));

                                ManagerPersistent<DataManager>.Instance.Progress.lastTimeWhenEnergyUsed = DateTimeOffset.Now;
                                ManagerPersistent<DataManager>.Instance.Progress.energyLevel = _energyLevel;
                                ManagerPersistent<DataManager>.Instance.ExportProgress();

                                if (evtEnergyUpdated != null) {
                                        evtEnergyUpdated(_energyLevel);
                                }
                        }
                }

                // A freeze lasts 12 * 3600 = 43200 seconds from dateWhenWasFreezed; after that it
                // is cleared through the setter, which saves progress.
                if (IsEnergyFreezed) {
                TimeSpan diff = DateTimeOffset.Now.Subtract(ManagerPersistent<DataManager>.Instance.Progress.dateWhenWasFreezed);

                if (diff.TotalSeconds > 12 * 3600) {
                        IsEnergyFreezed = false;

                        if (evtEnergyUpdated != null) {
                                evtEnergyUpdated(_energyLevel);
                        }
                }
        }

                return _energyLevel;
        }

        // Writes the value as given, with no clamp to the maximum, so pack purchases can push
        // energy above MaxEnergyLevel.
        set {
                _energyLevel = value;
                ManagerPersistent<DataManager>.Instance.Progress.energyLevel = _energyLevel;
                ManagerPersistent<DataManager>.Instance.ExportProgress();

                if (evtEnergyUpdated != null) {
                        evtEnergyUpdated(_energyLevel);
                }
        }
}

/// <summary>
/// Energy as a share of the maximum: for example, 3 of 5 gives 0.6. With a maximum of 0, the float
/// division yields infinity or NaN instead of throwing.
/// </summary>
public float EnergyFraction
{
        get
        {
                return (float)EnergyLevel / MaxEnergyLevel;
        }
}

/// <summary>
/// Pack 0 is treated as the freeze pack and its value is ignored; any other index adds its value to
/// energy. An index past the end of packs does nothing.
/// </summary>
public void Buy(int packNo)
{
        if (packs.Count > packNo) {
                int price = packs[packNo].price;
                int value = packs[packNo].value;

                if (ManagerPersistent<GemsManager>.Instance.Gems >= price) {

                        if (packNo == 0) {
                                ManagerPersistent<GemsManager>.Instance.Gems -= price;
                                IsEnergyFreezed = true;
                                if (evtEnergyIsFreezed != null) {
                                        evtEnergyIsFreezed();
                                }
                        } else {
                                ManagerPersistent<GemsManager>.Instance.Gems -= price;
                                // The compound assignment reads EnergyLevel first, so pending
                                // recharge is applied before the pack value is added and saved.
                                EnergyLevel += value;
                        }

                        HideEnergyPanel();
                } else {
                        HideEnergyPanel();
                        ManagerPersistent<GemsManager>.Instance.ShowGemsPanel();
                }
        }
}

/// <summary>
/// Returns an empty string for an index past the end of packs, as GetPrice does.
/// </summary>
public string GetValue(int packNo)
{
        if (packs.Count > packNo) {
                return packs[packNo].value.ToString();
        }
        return string.Empty;
}

public string GetPrice(int packNo)
{
        if (packs.Count > packNo) {
                return packs[packNo].price.ToString();
        }
        return string.Empty;
}

public void ShowEnergyPanel() {
        if (evtShowPanel != null) {
                evtShowPanel();
        }
}

public void HideEnergyPanel() {
        if (evtHidePanel != null) {
                evtHidePanel();
        }
}
}
