/*
 * Shows one bolt icon per available speed-up. While enabled, it follows PowerUpsManager's bolt
 * count and turns on only the first N bolt objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperSpeedUp_View : MonoBehaviour {

    public List<GameObject> bolts;

    private void OnEnable()
    {
        Manager<PowerUpsManager>.Instance.evtNoOfBoltsUpdated += UpdateBolts;
        // Refreshes at once on enable, so the icons are correct before the next count change
        // arrives.
        UpdateBolts(Manager<PowerUpsManager>.Instance.NoOfBolts);
    }

    private void OnDisable()
    {
        // Skips unsubscribing when the manager instance is null.
        if (Manager<PowerUpsManager>.Instance != null)
        {
            Manager<PowerUpsManager>.Instance.evtNoOfBoltsUpdated -= UpdateBolts;
        }
    }

    private void UpdateBolts(int obj)
    {
        for(int i = 0; i < bolts.Count; i++)
        {
            // A count of 0 hides every bolt; counts above the list size show them all.
            bolts[i].SetActive(i < obj);
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
