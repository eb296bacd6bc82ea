/*
 * Baseline spawn and checkpoint settings; DataManager scales the car and checkpoint entries by the
 * current location's factors.
 */
using UnityEngine;

[System.Serializable]
public class DefaultLocation {

    public SpawnStats roadItemsSpawnStats;
    public SpawnStats carsSpawnStats;
    public CheckPointData checkPointData;
}
