using UnityEngine;

public class SlowDonwOnHit_View : MonoBehaviour {

    IOnRoad _car_View;

	// Use this for initialization
	void Start () {
        // Needs a component implementing IOnRoad on this same object.
        _car_View = GetComponent<IOnRoad>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
