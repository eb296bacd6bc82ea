/*
 * Keeps this object on the player car's x and at its y minus InitialYDelta, plus an offset that
 * eases toward deltaSpeeUp during speed-up and back to 0 otherwise.
 */
using UnityEngine;

public class FollowPlayerCar : MonoBehaviour
{
    float deltaY;
    public float deltaSpeeUp = 5;
    void Update()
    {
        float currY = Manager<PlayerCarManager>.Instance.Car.WorldPosition.y - Manager<PlayerCarManager>.Instance.InitialYDelta;
        transform.position = new Vector3(Manager<PlayerCarManager>.Instance.Car.WorldPosition.x, currY + deltaY, transform.position.z);
        if (Manager<PlayerCarManager>.Instance.IsSpeedUp)
        {
            // At 60 fps this closes about a twelfth of the gap per frame (5 × 1/60).
            deltaY = Mathf.Lerp(deltaY, deltaSpeeUp, Time.deltaTime * 5.0f);
        }
        else
        {
            deltaY = Mathf.Lerp(deltaY, 0, Time.deltaTime * 5.0f);
        }

    }
}
