/*
 * Player save state that DataManager writes as JSON. It covers balances, audio settings, XP,
 * energy, unlocked maps, last and best run results, current location and car indices, and energy
 * timestamps. Field initializers supply the defaults for a new save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Progress
{
    public int coins;
    public int gems;
    public int tutorialIndex;
    public bool music = true;
    public bool sound = true;
    public bool tutorial = true;
    public float musicVolume = 0.5f;
    public float soundVolume = 0.5f;
    public int xp;
    public int energyLevel = 5;
    public int energyMaxLevel = 5;
    public List<MapType> unlockedMaps = new List<MapType>();
    public int lastDistance;
    public int lastCoins;
    public int lastXP;
    public int bestDistance;
    public bool hasBoosterXP;
    public bool hasBoosterCoins;
    public bool adsAreDisabled;

    public int currentLocation;
    public int currentCarIndex;

    public bool facebookCoinsAwarded;
    public bool isEnergyFreezed;
    public DateTimeOffset dateWhenWasFreezed;

    public DateTimeOffset lastTimeWhenEnergyUsed;

    /// <summary>
    /// Write-only: assigning a map adds it to unlockedMaps once; a map already in the list is
    /// ignored.
    /// </summary>
    public MapType UnlockMap
    {
        set
        {
            if (!unlockedMaps.Contains(value))
            {
                unlockedMaps.Add(value);
            }
        }
    }
}
