/*
 * Pushes both wheel rigidbodies with the same world-space force every physics step.
 */
using UnityEngine;

public class NewCar : MonoBehaviour {

    public Vector2 force;
    public Rigidbody2D wheelLeft, wheelRight;
	// Use this for initialization
	void Start () {
	    
	}
	
	void FixedUpdate () {
        wheelLeft.AddForce(force);
        wheelRight.AddForce(force);
	}
}
