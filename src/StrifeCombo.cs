/*
 * Combo display for the strife power-up. The start event shows the container with a full bar and
 * the counter value. Time updates clip the bar's width, and the end event hides the container
 * again.
 */
using UnityEngine;

public class StrifeCombo : MonoBehaviour {

    public tk2dClippedSprite bar;
    public tk2dTextMesh number;
    public Transform container;

     void OnEnable()
     {
         Manager<PowerUpsManager>.Instance.evtStrifeStarted += StrifeStarted;
         Manager<PowerUpsManager>.Instance.evtStrifeEnded += StrifeEnded;
         Manager<PowerUpsManager>.Instance.evtStrifeTimeUpdate += StrifeTimeUpdate;
     }

     void OnDisable()
     {
         if (Manager<PowerUpsManager>.Instance != null)
         {
             Manager<PowerUpsManager>.Instance.evtStrifeStarted -= StrifeStarted;
             Manager<PowerUpsManager>.Instance.evtStrifeEnded -= StrifeEnded;
             Manager<PowerUpsManager>.Instance.evtStrifeTimeUpdate -= StrifeTimeUpdate;
         }
     }

     void StrifeTimeUpdate(float t)
     {
         // t is used directly as the visible width fraction, so 0.25 shows the left quarter of the
         // bar. Values outside 0 to 1 are passed on unchanged.
         bar.ClipRect = new Rect(0, 0, t, 1);
     }

     void StrifeEnded()
     {
         container.gameObject.SetActive(false);
     }

     void StrifeStarted(int counter)
     {
         container.gameObject.SetActive(true);
         bar.ClipRect = new Rect(0, 0, 1, 1);
         number.text = counter.ToString();
     }

	void Start () {
        // Hidden until the first start event.
        container.gameObject.SetActive(false);
	}
	
	void Update () {
	
	}
}
