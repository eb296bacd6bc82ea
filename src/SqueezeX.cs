/*
 * Pulses the object's scale forever. Each 0.5 s cycle grows x and y toward 1.1 times the starting
 * x scale over its first half, then shrinks back over its second half, and then starts the next
 * cycle.
 */
using UnityEngine;
using System.Collections;

public class SqueezeX : MonoBehaviour
{

    private Vector3 _initialScale;

    void Start()
    {
        _initialScale = transform.localScale;
        StartCoroutine(Anim(0.5f, 0));
    }

    IEnumerator Anim(float time, float delay, float w = 1.1f)
    {
        yield return new WaitForSeconds(delay);
        float halfTime = time / 2.0f;
        float timePassed = 0;
        Vector3 currScale = transform.localScale;
        while (timePassed < halfTime)
        {
            timePassed += Time.deltaTime;

            // t can pass 1 on the last frame, but Mathf.Lerp clamps it, so the scale stops at its
            // target.
            float t = timePassed / halfTime;

            float xScale = Mathf.Lerp(currScale.x, _initialScale.x * w, t);

            // xScale is applied to both x and y, so the pulse is uniform.
            transform.localScale = new Vector3(xScale, xScale, _initialScale.z);

            yield return new WaitForEndOfFrame();
        }

        timePassed = 0;
        // The shrink starts from whatever scale the growth actually reached.
        currScale = transform.localScale;
        while (timePassed < halfTime)
        {
            timePassed += Time.deltaTime;

            float t = timePassed / halfTime;

            float xScale = Mathf.Lerp(currScale.x, _initialScale.x, t);

            transform.localScale = new Vector3(xScale, xScale, _initialScale.z);

            yield return new WaitForEndOfFrame();
        }
        // Each cycle starts the next coroutine just before it ends, so only one runs at a time.
        StartCoroutine(Anim(time, 0, 1.1f));
    }
}
