/*
 * Drives a car built from wheel rigidbodies and steering hinge joints. Each physics step pushes
 * the front wheels forward by the stats' acceleration and turns both joints toward the current
 * lane. It then clamps the body and the joints to 15 degrees either way. Lane positions come from
 * MapManager's lane transforms, and the lane spacing comes from the first two lanes. The car is
 * also an IOnRoad entry in shared dead and active traffic lists, so SetTrafficList must run before
 * ActivateObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarPhysics : MonoBehaviour,IOnRoad{

    public MovingEntityStats carStats;

    public Rigidbody2D frontLeftWheel, frontRightWheel, backLeftWheel, backRighWheel;
    public HingeJoint2D leftJoint, rightJoint;

    private Vector2 _forceVector;

    private int _currentLaneIndex, _previousLaneIndex;


    private BoxCollider2D _bc;
    /// <summary>
    /// Fetched once on first use and then cached; other components read its size to place effects
    /// and casts.
    /// </summary>
    public BoxCollider2D bc
    {
        get
        {
            if (_bc == null)
            {
                _bc = GetComponent<BoxCollider2D>();
            }
            return _bc;
        }
    }

    private Rigidbody2D _rb2D;
    public Rigidbody2D Rb2D
    {
        get
        {
            if (_rb2D == null)
            {
                _rb2D = GetComponent<Rigidbody2D>();
            }
            return _rb2D;
        }
    }

    public MovingEntityStats Stats
    {
        get
        {
            return carStats;
        }
        set
        {
            carStats = value;
        }
    }

    public Vector3 WorldPosition
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }

    protected List<IOnRoad> deadObjects;
    protected List<IOnRoad> activeObjects;

    protected bool isDead;

    public void SetTrafficList(List<IOnRoad> list, List<IOnRoad> activeList)
    {
        deadObjects = list;
        activeObjects = activeList;
    }

    public void ActivateObject()
    {
        // Moves the car from the dead list to the active list. Add does not check for duplicates,
        // so activating an already active car lists it twice.
        deadObjects.Remove(this);
        activeObjects.Add(this);
        gameObject.SetActive(true);
        isDead = false;
    }

    public void ChangeLane(int a)
    {
        _currentLaneIndex = a;
    }


    void OnCollisionEnter2D(Collision2D coll) {
        float l0 = Manager<MapManager>.Instance.lanes[0].position.x;
        float l1 = Manager<MapManager>.Instance.lanes[1].position.x;
        float laneDelta = Utils.GetDelta(l0, l1);

        // Collisions from something more than 30% of a lane spacing away sideways are ignored,
        // unless this is the player's car. For example, with lanes 2 apart the cutoff is 0.6.
        if (Utils.GetDelta(coll.transform.position.x, transform.position.x)  > laneDelta * 0.3f && gameObject  != Manager<PlayerCarManager>.Instance.Car.gameObject) {
            return;
        }

        // A hit from ahead (higher y) passes sign -1, and a hit from behind passes +1.
        if (coll.transform.position.y > transform.position.y)
        {
            StartCoroutine(SlowDown(3,-1));
        }
        else {
            StartCoroutine(SlowDown(3,1));
        }
    }

    IEnumerator SlowDown(float time, float sign) {
            yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Unlike ChangeLane, which only sets the target lane for FixedUpdate to steer toward, this
    /// snaps x straight onto the lane.
    /// </summary>
    public void PutOnLane(int a)
    {
        _currentLaneIndex = a;
        transform.position = new Vector3(Manager<MapManager>.Instance.lanes[a].transform.position.x,transform.position.y,transform.position.z);
    }

    public void PutOnY(float a)
    {
        transform.position = new Vector3(transform.position.x, a, transform.position.z);
    }


    void Start () {
        _previousLaneIndex = _currentLaneIndex;
        frontLeftWheel.transform.localPosition = Vector3.zero;


	}

    void FixedUpdate()
    {

        frontLeftWheel.AddRelativeForce(new Vector2(0,carStats.acceleration));
        frontRightWheel.AddRelativeForce(new Vector2(0, carStats.acceleration));
        
        Debug.DrawRay(frontLeftWheel.transform.position, frontLeftWheel.transform.TransformDirection(new Vector2(0, carStats.acceleration)));

        float l0 = Manager<MapManager>.Instance.lanes[0].position.x;
        float l1 = Manager<MapManager>.Instance.lanes[1].position.x;
        float laneDelta = Utils.GetDelta(l0, l1);

        // The offset from the lane is measured in lane spacings and used as a joint angle in
        // degrees. For example, a car 1 unit left of its lane with lanes 2 apart gets 0.5 × +1,
        // which is a 0.5 degree turn.
        float wheelFactor = Utils.GetDelta(transform.position.x, Manager<MapManager>.Instance.lanes[_currentLaneIndex].position.x) / laneDelta;
        float directionSign = transform.position.x < Manager<MapManager>.Instance.lanes[_currentLaneIndex].position.x ? 1 : -1;

        leftJoint.transform.localEulerAngles = new Vector3(0f, 0f, wheelFactor * directionSign);
        rightJoint.transform.localEulerAngles = new Vector3(0f, 0f, wheelFactor * directionSign);
               
        // localEulerAngles.z reads back between 0 and 360, so it is compared as a signed angle: a
        // small left tilt read as 359 is -1.
        if (Mathf.DeltaAngle(0, transform.localEulerAngles.z) > 15)
                transform.localEulerAngles = new Vector3(0, 0, 15);
        if (Mathf.DeltaAngle(0, transform.localEulerAngles.z) < -15)
                transform.localEulerAngles = new Vector3(0, 0, -15);

        if (Mathf.DeltaAngle(0, leftJoint.transform.localEulerAngles.z) > 15)
            leftJoint.transform.localEulerAngles = new Vector3(0, 0, 15);
        if (Mathf.DeltaAngle(0, leftJoint.transform.localEulerAngles.z) < -15)
            leftJoint.transform.localEulerAngles = new Vector3(0, 0, -15);

        if (Mathf.DeltaAngle(0, rightJoint.transform.localEulerAngles.z) > 15)
            rightJoint.transform.localEulerAngles = new Vector3(0, 0, 15);
        if (Mathf.DeltaAngle(0, rightJoint.transform.localEulerAngles.z) < -15)
            rightJoint.transform.localEulerAngles = new Vector3(0, 0, -15);
	}

    void KillLateralVelocity(Rigidbody2D rb)
    {
        Vector3 t = transform.TransformDirection(rb.velocity);
        t.x = 0;
        rb.velocity = transform.InverseTransformDirection(t);
    }
}
