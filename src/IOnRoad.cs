using UnityEngine;

/// <summary>
/// A car on the road as its view components see it.
/// </summary>
public interface IOnRoad
{
    BoxCollider2D bc { get; }
}
