/*
 * Upgradeable car attribute. Its value and coin price step linearly from min to max across
 * LevelsCount levels, selected by _currentLevelIndex. Only the public fields reach JSON; every
 * property is marked JsonIgnore.
 */
using System;
using UnityEngine;

[Serializable]
public class Stat
{
    public StatType type;

    public int levelsCount;

    [Header("Value")]
    public float minValue;
    public float maxValue;

    [Header("Price")]
    public float minPrice;
    public float maxPrice;

    [Header("CurrentIndex")]
    public int _currentLevelIndex;

    [Header("Counts")]
    public int maxLevel = 10;

    [Newtonsoft.Json.JsonIgnore]
    public StatType Type
    {
        get { return type; }
        set { type = value; }
    }
    
    [Newtonsoft.Json.JsonIgnore]
    public int MaxLevel
    {
        get { return maxLevel; }

    }

    [Newtonsoft.Json.JsonIgnore]
    public float MaxLevelValue
    {
        // Example: maxLevel 10, a value range of 50 and LevelsCount 5 give 10*50/5 = 100.
        get { return (maxLevel * (maxValue - minValue) / LevelsCount); }

    }

    [Newtonsoft.Json.JsonIgnore]
    public bool IsFullyUpgrated
    {
        // The last level is index LevelsCount-1, so Upgrade stops increasing the index there.
        get { return _currentLevelIndex >= LevelsCount - 1; }
    }

    [Newtonsoft.Json.JsonIgnore]
    public int CurrentLevelIndex
    {
        get { return _currentLevelIndex; }
        set { _currentLevelIndex = value; }
    }

    [Newtonsoft.Json.JsonIgnore]
    public Level CurrentLevel
    {
        get
        {
            Level l = new Level();
            l.value = 1;
            l.priceInCoins = 100;
            // Outside 0 to LevelsCount-1, the defaults of value 1 and price 100 are kept. Example:
            // min 10, max 20, price 100 to 600, 5 levels and index 2 give value 10+2*10/5 = 14 and
            // price 100+2*500/5 = 300.
            if (_currentLevelIndex > -1 && _currentLevelIndex < LevelsCount)
            {
                l.value = (minValue + _currentLevelIndex * (maxValue - minValue) / LevelsCount);
                l.priceInCoins = (int)(minPrice + _currentLevelIndex * (maxPrice - minPrice) / LevelsCount);
            }

            return l;
        }
    }

    [Newtonsoft.Json.JsonIgnore]
    public Level BaseLevel
    {
        get
        {
            Level l = new Level();
            l.value = 1;

            // The base level's price is left at its default of zero.
            l.value = minValue;

            return l;
        }
    }

    [Newtonsoft.Json.JsonIgnore]
    public int LevelsCount
    {
        get { return levelsCount; }
        set { levelsCount = value; }
    }

    public void Upgrade()
    {
        if (!IsFullyUpgrated)
        {
            _currentLevelIndex++;
        }
    }
}
