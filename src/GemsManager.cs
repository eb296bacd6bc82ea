/*
 * Holds the gem balance in shared progress data and grants gems for store SKUs listed in SKUPacks.
 * Every change goes through the Gems setter, which notifies listeners and saves progress. The
 * panel events leave drawing to their listeners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GemsManager : ManagerPersistent<GemsManager> {

        public List<SKUPack> SKUPacks;

        public event Action evtShowPanel;
        public event Action evtHidePanel;

        public event Action<int> evtGemsUpdated;

        public event Action evtNotEnoughGems;

        public int Gems {
        get {
                return ManagerPersistent<DataManager>.Instance.Progress.gems;
        }

        // Stores the value as given, raises evtGemsUpdated with the new balance, then saves
        // progress; AddGems and RemoveGems both go through here.
        set {
                ManagerPersistent<DataManager>.Instance.Progress.gems = value;

                if (evtGemsUpdated != null) {
                        evtGemsUpdated(ManagerPersistent<DataManager>.Instance.Progress.gems);
                }

                ManagerPersistent<DataManager>.Instance.ExportProgress();
        }
}

public void AddGems(int i)
{
        Gems += i;
}

public void RemoveGems(int i)
{
        Gems -= i;
}

/// <summary>
/// Looks up the pack whose SKU matches exactly. An unknown SKU changes nothing and leaves the panel
/// open; a known one adds its gem value and closes the store panel.
/// </summary>
public void TryBuySKU(string SKU)
{
        SKUPack pack = SKUPacks.Find(y => y.SKU == SKU);

        if (pack != null) {

                AddGems(pack.value);
                HideGemsPanel();

        }

        }
public void ShowNotEnoughPanel() {
        if (evtNotEnoughGems != null) {
                evtNotEnoughGems();
        }
}

public void ShowGemsPanel() {
        if (evtShowPanel != null) {
                evtShowPanel();
        }
}

public void HideGemsPanel() {
        if (evtHidePanel != null) {
                evtHidePanel();
        }
}

/// <summary>
/// Falls back to an empty SKU, or to 0 gems in GetValue, for an index past the end of SKUPacks.
/// </summary>
public string GetSKU(int packNo)
{
        if (SKUPacks.Count > packNo) {
                return SKUPacks[packNo].SKU;
        }
        return string.Empty;
}

public int GetValue(int packNo)
{
        if (SKUPacks.Count > packNo) {
                return SKUPacks[packNo].value;
        }
        return 0;
}
}
