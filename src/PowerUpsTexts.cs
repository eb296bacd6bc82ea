/*
 * Shows the shield-up or speed-up text object when PowerUpsManager raises the matching event. It
 * only activates them, and the speed-up event's integer is ignored.
 */
using UnityEngine;

public class PowerUpsTexts : MonoBehaviour {

    public GameObject textShieldUp;
    public GameObject textSpeedUp;

    void OnEnable()
    {
        PowerUpsManager.Instance.evtShieldUp += ShieldUp;
        PowerUpsManager.Instance.evtSpeedUp += SpeedUp;
    }

    void OnDisable()
    {
        if (PowerUpsManager.Instance != null)
        {
            PowerUpsManager.Instance.evtShieldUp -= ShieldUp;
            PowerUpsManager.Instance.evtSpeedUp -= SpeedUp;
        }
    }

    void SpeedUp(int i)
    {
        textSpeedUp.SetActive(true);
    }

    void ShieldUp()
    {
        textShieldUp.SetActive(true);
    }
}
