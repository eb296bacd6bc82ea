/*
 * Magnet pickup. The first time the player car enters its trigger, it gives the car a coin
 * attractor, plays a flash, and half a second later destroys its parent object.
 */
using UnityEngine;
using System.Collections;

public class Magnet : MonoBehaviour {

    public ParticleSystem flash;

    private void JustCollected() {
        _alreadyCollected = true;
    }

    bool _alreadyCollected = false;
    void OnTriggerEnter2D(Collider2D other) {
        
        // Only the player car can pick it up, and only once.
        if (!_alreadyCollected && other.gameObject == Manager<PlayerCarManager>.Instance.Car.gameObject) {
            CollectibleAttractor attractor = other.gameObject.GetComponentInChildren<CollectibleAttractor>();
            GameObject attractorPrefab = Manager<PlayerCarManager>.Instance.coinAttractorPrefab;
            if (attractorPrefab != null)
            {
                if (attractor == null)
                {
                    GameObject newAttractor = Instantiate(Manager<PlayerCarManager>.Instance.coinAttractorPrefab) as GameObject;
                    newAttractor.transform.parent = other.transform;
                    newAttractor.transform.localPosition = Vector3.zero;
                }
                else
                {
                    // If the car already has an attractor, the prefab's time is added to it, so
                    // another magnet extends the effect rather than adding a second attractor.
                    attractor.time += attractorPrefab.GetComponent<CollectibleAttractor>().time;
                }
            }

            flash.Play();
            StartCoroutine(DoFlash(0.5f));
        }

        
    }

    IEnumerator DoFlash(float duration) {
        // A coroutine runs to its first yield during StartCoroutine, so the collected flag is
        // already set before the trigger handler returns.
        JustCollected();
        yield return new WaitForSeconds(duration);
        // Destroying the parent also removes this object; the delay gives the flash time to play.
        Destroy(transform.parent.gameObject);
	}
}
