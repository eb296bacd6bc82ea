using UnityEngine;
using System.Collections.Generic;

public class StagesModel : Manager<StagesModel>
{

    [SerializeField]
    List<Stage> stages;

    /// <summary>
    /// Each read recomputes every stage's lock flag from the maps unlocked in saved progress, so
    /// callers always get current lock states.
    /// </summary>
    public List<Stage> Stages { 
        get {

            // A stage is locked exactly when its map type is missing from the unlocked list.
            stages.ForEach(y => { y.IsLocked = !ManagerPersistent<DataManager>.Instance.Progress.unlockedMaps.Contains(y.mapType); }); 
            return stages; 
        } 
        set { stages = value; } 
    }

    // Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
