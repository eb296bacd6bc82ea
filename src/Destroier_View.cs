/*
 * Caches the car's IOnRoad component at start; the physics step has no body.
 */
using UnityEngine;

public class Destroier_View : MonoBehaviour {
    IOnRoad _car_View;

	// Use this for initialization
	void Start () {
        _car_View = GetComponent<IOnRoad>();
	}
	
	void FixedUpdate () {
	    
	}
}
