/*
 * When enabled, slides the object from half a screen width left of the camera's view to the screen
 * centre and holds it there. It then slides out past the right edge and deactivates itself. Steps
 * are timed with tk2dUITime.deltaTime. Disabling stops the coroutines, so enabling again restarts
 * from the left.
 */
using UnityEngine;
using System.Collections;

public class SlideInSlideOut : MonoBehaviour {

    public Camera theCamera = null;
    public float time = 1;

    private void OnEnable()
    {
        StartCoroutine(SlideIn(time/2));      
    }

    IEnumerator SlideIn(float duration)
    {
        Rect screen = theCamera.SpecificCameraToWorldRect();
        Vector3 from = new Vector3(screen.xMin - screen.width/2, transform.position.y, transform.position.z);
        Vector3 to = new Vector3(screen.center.x, transform.position.y, transform.position.z);

        float timepassed = 0;
        // With time 1, SlideIn gets 0.5: it moves for 0.35 and then waits 0.15.
        float wait = duration * 0.3f;
        duration = duration * 0.7f;

        while (timepassed < duration)
        {
            timepassed += tk2dUITime.deltaTime;

            transform.position = Vector3.Lerp(
           from,
           to,
           Ease.GetValue(Ease.EaseType.SineEaseOut, timepassed / duration)
       );

            yield return null;
        }

        timepassed = 0;
        while (timepassed < wait)
        {
            timepassed += tk2dUITime.deltaTime;
            yield return null;
        }

        // SlideOut receives the shortened 0.35, so it waits 0.105 and then moves for 0.245.
        StartCoroutine(SlideOut(duration));
    }

    IEnumerator SlideOut(float duration)
    {
        Rect screen = theCamera.SpecificCameraToWorldRect();
        Vector3 from = new Vector3(screen.center.x, transform.position.y, transform.position.z);
        Vector3 to = new Vector3(screen.xMax + screen.width / 2, transform.position.y, transform.position.z);

        float timepassed = 0;
        float wait = duration * 0.3f;
        duration = duration * 0.7f;

        float waited = 0;
        while (waited < wait)
        {
            waited += tk2dUITime.deltaTime;
            yield return null;
        }

        while (timepassed < duration)
        {
            timepassed += tk2dUITime.deltaTime;

            transform.position = Vector3.Lerp(
           from,
           to,
           Ease.GetValue(Ease.EaseType.SineEaseIn, timepassed / duration)
       );

            yield return null;
        }

        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
