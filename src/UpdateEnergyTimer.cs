/*
 * Each frame, shows a countdown. While energy is frozen, it shows time left in a 12-hour freeze.
 * Otherwise, while energy is below max, it shows time left until the recharge ends, and it hides
 * the text when energy is full.
 */
using UnityEngine;
using System;

public class UpdateEnergyTimer : MonoBehaviour 
{
	public tk2dTextMesh text;


	// Use this for initialization
	void Start ()
	{
	    var no = ManagerPersistent<EnergyManager>.Instance.EnergyLevel;

	}
	
	// Update is called once per frame
	void Update () 
    {

        if (ManagerPersistent<EnergyManager>.Instance.IsEnergyFreezed)
        {
            text.gameObject.SetActive(true);
            var startTimeWhenFreeze = ManagerPersistent<DataManager>.Instance.Progress.dateWhenWasFreezed;
            // 43200 seconds is 12 hours. The parts are printed unpadded, e.g. 2 h 5 min 9 s shows
            // as 2:5:9.
            var time = startTimeWhenFreeze.AddSeconds(43200d);
            var diff = time.Subtract(DateTimeOffset.Now);
            text.text = diff.Hours + ":" + diff.Minutes + ":" + diff.Seconds;
            return;
        }


	    if (ManagerPersistent<EnergyManager>.Instance.EnergyLevel < ManagerPersistent<EnergyManager>.Instance.MaxEnergyLevel)
	    {
	        text.gameObject.SetActive(true);
            var startedTime = ManagerPersistent<DataManager>.Instance.Progress.lastTimeWhenEnergyUsed;
            var rechargeEnd = startedTime.AddSeconds(ManagerPersistent<DataManager>.Instance.secondsToRechargeEnery);
            var rechargeLeft = rechargeEnd.Subtract(DateTimeOffset.Now);
            // Only minutes and seconds are printed, so any hour part of the remaining time is not
            // shown.
            text.text = rechargeLeft.Minutes + ":" + rechargeLeft.Seconds;
	        
	    }
        else
	    {
            text.gameObject.SetActive(false);
	    }

	}
}
