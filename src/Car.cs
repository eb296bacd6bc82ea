/*
 * Serializable record of one car: its type, three upgradeable Stat values, display name, coin
 * price and unlock flag. Each property only reads or writes its backing field, so the field and
 * the property always hold the same value.
 */
using System;
using UnityEngine;

/// <summary>
/// Car information
/// Handling - How much the car is affected by sliding
/// Acceleration - How fast the car can gain MPH
/// Top Speed - The maximum MPH of the car
/// </summary>
[Serializable]
public class Car
{
    /// <summary>
    /// DataManager finds this car's prefab by matching this value against CarPrefab.type.
    /// </summary>
    public CarType carType;

    [SerializeField]
    private Stat acceleration;
    [SerializeField]
    private Stat maxSpeed;
    [SerializeField]
    private Stat handling;

    public string name = "Default Car";
    public float skidFactor = 1;

    public CarType CarType
    {
        get { return carType; }
        set { carType = value; }
    }

    public int priceInCoins = 100;

    public Stat Acceleration
    {
        get
        {
            return acceleration;
        }

        set
        {
            acceleration = value;
        }
    }

    public Stat MaxSpeed
    {
        get
        {
            return maxSpeed;
        }

        set
        {
            maxSpeed = value;
        }
    }

    public Stat Handling
    {
        get
        {
            return handling;
        }

        set
        {
            handling = value;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }

    public int PriceInCoins
    {
        get
        {
            return priceInCoins;
        }

        set
        {
            priceInCoins = value;
        }
    }

    /// <summary>
    /// Backing field for IsUnlocked; it is public, so it is serialized with the rest of the car.
    /// </summary>
    public bool isUnlocked;

    public bool IsUnlocked
    {
        get
        {
            return isUnlocked;
        }

        set
        {
            isUnlocked = value;
        }
    }
}
