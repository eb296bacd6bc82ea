/*
 * Input-driven car controller on a 2D rigidbody. A positive vertical axis pushes along the car's
 * local y with speed, and a negative axis pushes with reverseSpeed. The horizontal axis adds
 * torque only above a forward speed of 0.05, and the torque sign flips when reversing. Drag and
 * angular drag are blended by forward speed every step.
 */
using UnityEngine;

public class CarSimulator2 : MovingEntity {
	private float moveDirection;
	private float turnDirection;
    
	private Rigidbody2D rb;
	
	// Car movement settings
	public float speed = 10.0f;
	public float reverseSpeed = 5.0f;
	public float turnSpeed = 0.6f;
	
	void Start(){
		rb = GetComponent<Rigidbody2D>();
	}
	
	
	void FixedUpdate(){

        float forwardVelocity = Mathf.Abs(transform.InverseTransformDirection(rb.velocity).y);
        float maxAngularDrag = 2.5f;
        float minAngularDrag = 1f;
        float angularDragFactor = forwardVelocity * 0.1f;

        float maxDrag = 1f;
        float minDrag = 2.5f;
        float dragFactor = forwardVelocity * 0.1f;

        // Lerp clamps its factor at 1, so both values stop changing at forward speed 10. At rest,
        // angular drag is 1 and drag is 2.5. At speed 5, both are 1.75.
        float calcAngularDrag = Mathf.Lerp(minAngularDrag, maxAngularDrag, angularDragFactor);
        float calcDrag = Mathf.Lerp(minDrag, maxDrag, dragFactor);
		
		if (Input.GetAxis("Vertical")>0){
			moveDirection = Input.GetAxis("Vertical") * speed;
			rb.AddRelativeForce(new Vector2(0.0f,moveDirection));
			
			if (forwardVelocity > 0.05f){
				turnDirection = Input.GetAxis("Horizontal") * turnSpeed;
				rb.AddTorque(-turnDirection);
			}
		
		}
		
		if (Input.GetAxis("Vertical")<0){
			moveDirection = Input.GetAxis("Vertical") * reverseSpeed;
			rb.AddRelativeForce(new Vector2(0.0f,moveDirection));
			
			if (forwardVelocity > 0.05f){
				turnDirection = Input.GetAxis("Horizontal") * turnSpeed;
				rb.AddTorque(turnDirection);
			}
		}
		
		
		rb.angularDrag = calcAngularDrag;
		
		rb.drag = calcDrag;
	}
}
