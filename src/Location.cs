/*
 * One playable location: its name, map type and map data. It also holds multipliers that
 * DataManager applies to coin rewards, checkpoint data and car spawning. The properties only wrap
 * the public fields.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Location
{
    public string name;

    [Header("Map Type")]
    public MapType mapType;

    [Header("Map Data")]
    public MapData mapData;

    public MapType MapType
    {
        get { return mapType; }
        set { mapType = value; }
    }     
    public MapData MapData
    {
        get { return mapData; }
        set { mapData = value; }
    }
    private int _currentCarIndex;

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

    public float coinsFactor = 1;
    public float checkpoointFactor = 1;
    public float carsFactor = 1;
}
