/*
 * Shield pickup: when the player's car enters its trigger, it plays a flash and grants one shield
 * through PowerUpsManager. Half a second later it destroys its parent object.
 */
using UnityEngine;
using System.Collections;

public class Shield : MonoBehaviour
{
	public ParticleSystem flash;
	private bool _alreadyCollected;

	void JustCollected()
	{
		if (!_alreadyCollected) {
			Manager<PowerUpsManager>.Instance.AddShield();
		}

		// Set after the first grant, so further trigger entries during the flash delay do not add
		// more shields.
		_alreadyCollected = true;		
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == Manager<PlayerCarManager>.Instance.Car.gameObject)
		{
			flash.Play();
			StartCoroutine(DoFlash(0.5f));
		}
	}

	IEnumerator DoFlash (float duration)
	{
		JustCollected();
		yield return new WaitForSeconds(duration);
		Destroy(gameObject.transform.parent.gameObject);
	}

}
