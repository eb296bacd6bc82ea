/*
 * Pairs a car type with its full-size and top-view prefabs so they can be looked up by type.
 */
using System;
using UnityEngine;

[Serializable]
public class CarPrefab
{
    public CarType type;
    public GameObject prefab;
    public GameObject topViewPrefab;
}
