/*
 * A temporary speed bonus that fades out. Each frame, speed is stats.speed times one minus the
 * curve value at the elapsed fraction of stats.time. When time runs out, speed is set to zero and
 * the component removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ModifierStats
{
    public float speed;
    public float time;
    public ModifierType type;
    public AnimationCurve curve;
}

public class SpeedModifier_View : MonoBehaviour {

    public float speed;
    public ModifierStats stats;
    public float level;

    public static int maxNoComponents = 10;
	// Use this for initialization
	public virtual void Start () {
        StartCoroutine(Decay(stats.time));
	}

    IEnumerator Decay(float time)
    {
        float timePassed = 0;
        while(timePassed < time)
        {
            timePassed += Time.deltaTime;
            // Example: speed 10, time 2 seconds and a linear 0-to-1 curve give a speed of 5 at one
            // second.
            speed = stats.speed * (1 - stats.curve.Evaluate(timePassed / time));
            yield return new WaitForEndOfFrame();
        }
        speed = 0;
        Destroy(this);
    }
}
