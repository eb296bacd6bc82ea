/*
 * Detects traffic in a box ahead of the car and turns on a speed-up state for one second of
 * unpaused time. Each FixedUpdate casts the box against the traffic mask. A hit while detection is
 * enabled resets the timer, and the first hit starts the SpeedUp coroutine and locks detection for
 * 0.5 seconds. The start and end are announced with SendMessage("SpeedUpChange", bool), and a
 * crash message ends the state early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpeedModifier
{
    public float speed;
}

public class SpeedUp_View : MonoBehaviour {

    SpeedModifier speedModifier;
    IOnRoad car_view;
    bool isSpeedUpActive;
    bool disableTest;
    float ratio = 0.5f;

    float timePassed;

	// Use this for initialization
	void Start () {
        car_view = GetComponent<IOnRoad>();

        speedModifier = new SpeedModifier();
    }
	
	void FixedUpdate ()
    {
        // The box sits just ahead of car_view.bc. Its height is ratio times bc's height, and its
        // centre is offset by half of both heights. With a height of 2 and ratio 0.5, the box is 1
        // tall and centred 1.5 above the position; it is rotated by the car's z angle.
        RaycastHit2D[] hits = Physics2D.BoxCastAll(transform.position + new Vector3(0, (car_view.bc.size.y + car_view.bc.size.y * ratio) / 2, 0), new Vector2(car_view.bc.size.x, car_view.bc.size.y * ratio), transform.localEulerAngles.z, Vector2.zero, Mathf.Infinity, Manager<MapManager>.Instance.trafficMask);

        if (hits != null && hits.Length > 0 && !disableTest)
        {
            timePassed = 0;
            if (!isSpeedUpActive)
            {
                isSpeedUpActive = true;
                disableTest = true;
                // StopAllCoroutines also cancels any pending DisableTest, so a new one is started
                // right after.
                StopAllCoroutines();
                StartCoroutine(DisableTest(0.5f));
                StartCoroutine(SpeedUp());

            }
        }

    }
    IEnumerator DisableTest(float v)
    {
        yield return new WaitForSeconds(v);
        disableTest = false;
    }

    IEnumerator SpeedUp()
    {
        Debug.Log("SpeedUp Active!");
        SendMessage("SpeedUpChange", isSpeedUpActive, SendMessageOptions.DontRequireReceiver);


        timePassed = 0;
        while (timePassed < 1)
        {
            timePassed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            // Paused frames are not counted, so the one-second duration measures play time only.
            while (Manager<MapManager>.Instance.IsPaused)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        timePassed = 0;
        SpeedUpEnded();
    }

    void SpeedUpEnded()
    {        
        Debug.Log("SpeedUp Dead!");
        // Stops the running SpeedUp coroutine and blocks detection for another 0.5 seconds, so a
        // hit on the next step cannot restart the state at once.
        StopAllCoroutines();
         timePassed = 0;
        isSpeedUpActive = false;
        disableTest = true;
        StartCoroutine(DisableTest(0.5f));
        SendMessage("SpeedUpChange", isSpeedUpActive, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Crash message handler. It ends the speed-up even when none is active, which still sends
    /// SpeedUpChange(false).
    /// </summary>
    void JustCrashed(IOnRoad car)
    {
        Debug.Log("XXXXXXXXXXx");
        SpeedUpEnded();
    }
}
