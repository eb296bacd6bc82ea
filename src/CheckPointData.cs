/*
 * Serializable checkpoint tuning values, with a way to build a scaled copy.
 */
using System;
using UnityEngine;

[Serializable]
public class CheckPointData
{
	public int checkpointLenght = 200;
	public int increaseAmount = 10;
	public float startTime = 11;
	public float additionalTime = 10;

	/// <summary>
	/// Only the length and the increase are scaled; the times are just truncated. For example,
	/// f=1.5 gives length 300, increase 15, startTime 11 and additionalTime 10.
	/// </summary>
	public CheckPointData GetAFactor(float f)
	{
		return new CheckPointData()
		{
			checkpointLenght = (int)(this.checkpointLenght * f),
			increaseAmount = (int)(this.increaseAmount * f),
			startTime = (int)this.startTime,
			additionalTime = (int)(this.additionalTime)
		};
	}
}
