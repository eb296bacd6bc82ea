using UnityEngine;

public class IfCoinsBoosted : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	    // This object is shown only while the coins booster is active.
	    gameObject.SetActive(ManagerPersistent<DataManager>.Instance.Progress.hasBoosterCoins);
	}

}
