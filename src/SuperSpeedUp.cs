/*
 * Speed-up pickup: when the player's car enters its trigger, it plays a flash and grants one
 * speed-up through PowerUpsManager. Half a second later it destroys its parent object.
 */
using UnityEngine;
using System.Collections;

public class SuperSpeedUp : MonoBehaviour
{
    public ParticleSystem flash;

    private bool _alreadyCollected;


    void JustCollected()
    {
        if (!_alreadyCollected)
        {

            Manager<PowerUpsManager>.Instance.AddSpeedUp();
        }

        // Set after the first grant, so further trigger entries during the flash delay do not add
        // more speed-ups.
        _alreadyCollected = true;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Manager<PlayerCarManager>.Instance.Car.gameObject)
        {
            Debug.Log("Blah!");
            flash.Play();
            StartCoroutine(DoFlash(0.5f));
        }
    }

    IEnumerator DoFlash(float duration)
    {
        JustCollected();
        yield return new WaitForSeconds(duration);
        Destroy(gameObject.transform.parent.gameObject);
    }

}
