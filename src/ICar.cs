using UnityEngine;

/// <summary>
/// The player's car as PlayerCarManager.Car sees it.
/// </summary>
public interface ICar
{
    MovingEntityStats Stats { get; set; }
    int CurrPointIndex { get; set; }
    int InitialIndex { get; set; }
    float CurrentLaneIndex { get; set; }
    Vector3 WorldPosition { get; set; }
    float Distance { get; }
    GameObject gameObject { get; }
}
