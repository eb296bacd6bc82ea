using System;

/// <summary>
/// Serializable min/max integer pair, editable in the Unity inspector.
/// </summary>
[Serializable]
public class RangeInt
{
	public int min;
	public int max;
}
