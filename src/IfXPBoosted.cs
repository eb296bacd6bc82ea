using UnityEngine;

public class IfXPBoosted : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        // This object is shown only while the XP booster is active.
        gameObject.SetActive(ManagerPersistent<DataManager>.Instance.Progress.hasBoosterXP);
	}

}
