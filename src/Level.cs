/*
 * Name, value and coin price for one upgrade step, as built by Stat.CurrentLevel.
 */
using UnityEngine;

[System.Serializable]
public class Level {

    public string name;
    public float value;
    public int priceInCoins;
}
