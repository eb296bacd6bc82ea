/*
 * Serializable spawn settings. GetAFactor scales both distances by f and truncates the scaled
 * count, e.g. maxSpawnAllowed 5 at f=1.5 gives 7.
 */
using System;

[Serializable]
public class SpawnStats
{
    public float minSpawnDistance;
    public float maxSpawnDistance;
    public int maxSpawnAllowed;

    public SpawnStats GetAFactor(float f)
    {
        return new SpawnStats()
        {
            minSpawnDistance = this.minSpawnDistance * f,
            maxSpawnDistance = this.maxSpawnDistance * f,
            maxSpawnAllowed = (int) (this.maxSpawnAllowed * f)
        };
    }
}
