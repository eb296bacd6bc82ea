/*
 * Shows one tip chosen at random from the data manager's list at Start.
 */
using UnityEngine;

public class TipsBar : MonoBehaviour {
    public tk2dTextMesh tips;

	// Use this for initialization
	void Start () {
        // The int overload of Random.Range excludes its maximum, so the index always stays inside
        // the list.
        tips.text = ManagerPersistent<DataManager>.Instance.tips[Random.Range(0, ManagerPersistent<DataManager>.Instance.tips.Count)];
	}
}
