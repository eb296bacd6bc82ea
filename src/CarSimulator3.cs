/*
 * Automatic version of the force-and-torque controller. ySpeed acts as the throttle, and xSpeed is
 * recomputed every step from how far the car is from its current lane. With the defaults of ySpeed
 * 10 and speed 200, the forward force is 2000 each step. Drag blending works as in CarSimulator2,
 * but the maximum limits are public fields.
 */
using UnityEngine;

public class CarSimulator3 : MovingEntity {
    public float xSpeed;
	private float moveDirection;
	private float turnDirection;
	
	private Rigidbody2D rb;
	
	// Car movement settings
	public float speed = 200.0f;
	public float reverseSpeed = 100.0f;
	public float turnSpeed = 10.0f;
    public float maxAngularDrag = 2.5f;
    public float maxDrag = 1f;

    public float ySpeed = 10;
	
	void Start(){
		rb = GetComponent<Rigidbody2D>();
	}
	
	
	void FixedUpdate(){

        float forwardVelocity = Mathf.Abs(transform.InverseTransformDirection(rb.velocity).y);
        float minAngularDrag = 1f;
        float angularDragFactor = forwardVelocity * 0.1f;

        float minDrag = 2.5f;
        float dragFactor = forwardVelocity * 0.1f;

        float calcAngularDrag = Mathf.Lerp(minAngularDrag, maxAngularDrag, angularDragFactor);
        float calcDrag = Mathf.Lerp(minDrag, maxDrag, dragFactor);

        Vector2 pos;
        // Steering is measured from the car's position to its lane.
        pos = transform.position;
        float l0 = Manager<MapManager>.Instance.lanes[0].position.x;
        float l1 = Manager<MapManager>.Instance.lanes[1].position.x;
        float laneDelta = Utils.GetDelta(l0, l1);

        // The offset is measured in lane spacings, using MapManager's first two lanes for the
        // spacing and CurrentLaneIndex, cast to int, for the target.
        float wheelFactor = Utils.GetDelta(pos.x, Manager<MapManager>.Instance.lanes[(int)CurrentLaneIndex].position.x) / laneDelta;
        float directionSign = pos.x < Manager<MapManager>.Instance.lanes[(int)CurrentLaneIndex].position.x ? 1 : -1;

        // The sign is positive when the lane has a higher x. For example, a car at x 0 with its
        // lane at x 1 and lanes 2 apart gets xSpeed 0.5. Going forward, that applies torque -5,
        // which is clockwise and turns a car facing +y toward +x.
        xSpeed = (wheelFactor * directionSign);

		if (ySpeed > 0){
			moveDirection = ySpeed * speed;
			rb.AddRelativeForce(new Vector2(0.0f,moveDirection));
			
			if (forwardVelocity > 0.05f){
                turnDirection = xSpeed * turnSpeed;
				rb.AddTorque(-turnDirection);
			}
		
		}
		
		if (ySpeed < 0){
			moveDirection = ySpeed * reverseSpeed;
			rb.AddRelativeForce(new Vector2(0.0f,moveDirection));

			if (forwardVelocity > 0.05f){
                turnDirection = xSpeed * turnSpeed;
				rb.AddTorque(turnDirection);
			}
		}
		
		
		rb.angularDrag = calcAngularDrag;
		
		rb.drag = calcDrag;
	}
} 
