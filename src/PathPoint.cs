using UnityEngine;

/// <summary>
/// Plain data for one path sample: its index, raw and smoothed positions, and a float f.
/// </summary>
public class PathPoint
{
    public int index;
    public Vector3 point;
    public Vector3 smoothPoint;
    public float f;
}
