/*
 * Plays this object's star dust particle system from evtSpeedUp until evtSpeedUpEnded.
 */
using UnityEngine;

public class SpeedUpStarDust : MonoBehaviour {

    private ParticleSystem starDust;

    void OnEnable()
    {
        starDust = GetComponent<ParticleSystem>();

        PowerUpsManager.Instance.evtSpeedUp += SpeedUp;
        PowerUpsManager.Instance.evtSpeedUpEnded += SpeedUpEnded;

    }

    void OnDisable()
    {
        if (PowerUpsManager.Instance != null)
        {
            PowerUpsManager.Instance.evtSpeedUp -= SpeedUp;
            PowerUpsManager.Instance.evtSpeedUpEnded -= SpeedUpEnded;
        }
    }

    void SpeedUp(int obj)
    {
        starDust.Play();

    }

    void SpeedUpEnded()
    {
        starDust.Stop();
    }
    
    void Start () {
        // OnEnable runs before Start, so starDust is already fetched here.
        starDust.Stop();
	}
    
}
