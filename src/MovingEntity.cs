/*
 * Provides shared lane-following physics for the traffic cars and pickups that move along the
 * map's path. Enable and Disable move an entity between the enable and disable lists, raise events
 * and toggle the GameObject. PlaceOnLane and PlaceAfter spawn an entity and give it a starting
 * speed from TrafficManager's stats. Each FixedUpdate finds the nearest path point and steers
 * toward a point ahead of it, shifted sideways by the lane. It then applies gas or brake, trims
 * sideways drift and caps speed, with the protected flags changing that step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class MovingEntityStats: MonoBehaviour
{
    [Header("Car Stats")]
    public float maxSpeed;
    public float acceleration;
    public float maxDrag, maxAngularDrag;
    public float mass;
    public float steering = 5.0f;
    public float directionProjectioMultiplayer = 3.5f;
    public float driftAmount = 1.0f;

    [Header("Drift and steering")]
    public float driftFactorSticky = 0.9f;
    public float driftFactorSlippy = 1.0f;
}

public class MovingEntity : MonoBehaviour, ICar, IRecycleble
{
    public event Action evtEnable;
    public event Action evtDisable;

    private MovingEntityStats _carStats;
    /// <summary>
    /// Multiplier on the sideways velocity kept each step; 1 leaves the amount chosen in
    /// FixedUpdate unchanged.
    /// </summary>
    private float _dumpDrift = 1.0f;
    private Vector2 _prevDir = new Vector2(0, 1);

    /// <summary>
    /// Lane 2 has zero offset: the sideways shift is (lane − 2) × LaneWidth, so lane 0 sits two
    /// widths left and lane 4 two widths right.
    /// </summary>
    protected float _currentLaneIndex;

    /// <summary>
    /// -1 means not yet matched to a path point; the first FixedUpdate resolves it and records the
    /// start index.
    /// </summary>
    int _currPointIndex = -1;
    private float _maxSpeed;
    private float _acceleration;
    private float _steering;
    private float _driftAmount;

    Vector3 _prevPos;
    private Transform skidsContainer;

    BoxCollider2D _bc;
    Rigidbody2D _rb2D;

    List<MovingEntity> _enableList;
    List<MovingEntity> _disableList;

    public BoxCollider2D Bc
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
            return _carStats;
        }
        set
        {
            _carStats = value;
        }
    }

    public Vector3 WorldPosition
    {
        set
        {
            transform.position = value;
        }
        get
        {
            return transform.position;
        }
    }

    public int CurrPointIndex
    {
        get { return _currPointIndex; }
        set { _currPointIndex = value; }
    }

    public float CurrentLaneIndex
    {
        get { return _currentLaneIndex; }
        set { _currentLaneIndex = value; }
    }

    /// <summary>
    /// Path points travelled since the first matched point, e.g. start 10 and now 25 gives 15.
    /// </summary>
    public float Distance
    {
        get
        {
            return _currPointIndex - _initialIndex;
        }
    }

    public float MaxSpeed
    {
        get
        {
            return _maxSpeed;
        }
        set
        {
            _maxSpeed = value;
        }
    }

    public float Acceleration
    {
        get
        {
            return _acceleration;
        }
        set
        {
            _acceleration = value;
        }
    }
    public int InitialIndex { get { return _initialIndex; } set { _initialIndex = value; } }
    public List<MovingEntity> EnableList { get { return _enableList; } set { _enableList = value; } }
    public List<MovingEntity> DisableList { get { return _disableList; } set { _disableList = value; } }

    protected List<MovingEntity> disableList;
    protected List<MovingEntity> enableList;
    protected bool _isDisabled;
    protected bool _justCrashed;
    protected bool hitBreak;
    protected bool _allowDrift;
    protected bool _cutGas;

    void OnEnable()
    {

    }

    /// <summary>
    /// Needs TrafficManager's CarStats set; the entity starts at full MaxSpeed along dir instead of
    /// from rest.
    /// </summary>
    protected void InitRb2D(Vector2 dir)
    {
        Stats = Manager<TrafficManager>.Instance.CarStats;
        MaxSpeed = Stats.maxSpeed;
        Acceleration = Stats.acceleration;
        Steering = Stats.steering;
        Rb2D.velocity = MaxSpeed * dir.normalized;
        Rb2D.angularDrag = Stats.maxAngularDrag;
        Rb2D.drag = Stats.maxDrag;
        Rb2D.mass = Stats.mass;
    }

    public bool IsDisabled
    {
        get { return _isDisabled; }
    }

    public float Steering
    {
        get
        {
            return _steering;
        }

        set
        {
            _steering = value;
        }
    }

    public float DumpDrift
    {
        get
        {
            return _dumpDrift;
        }

        set
        {
            _dumpDrift = value;
        }
    }

    public float DriftAmount
    {
        get
        {
            return _driftAmount;
        }

        set
        {
            _driftAmount = value;
        }
    }

    /// <summary>
    /// Moves the entity from the disable list to the enable list without adding it twice, fires
    /// evtEnable while the object may still be inactive, then clears the flag and activates it.
    /// </summary>
    public virtual void Enable()
    {
        if (DisableList != null)
        {
            DisableList.Remove(this);
        }
        if (EnableList != null && !EnableList.Contains(this))
        {
            EnableList.Add(this);
        }
        if (evtEnable != null)
        {
            evtEnable();
        }
        _isDisabled = false;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Mirrors Enable: listeners receive evtDisable before the object is deactivated.
    /// </summary>
    public virtual void Disable()
    {
        if (EnableList != null)
        {
            EnableList.Remove(this);
        }
        if (DisableList != null && !DisableList.Contains(this))
        {
            DisableList.Add(this);
        }
        if (evtDisable != null)
        {
            evtDisable();
        }
        _isDisabled = true;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks up or down with even odds and bounces at the edges: with five lanes, lane 4 going up
    /// moves to 3 and lane 0 going down moves to 1.
    /// </summary>
    public void ChangeLaneAtRandom()
    {
        if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
        {
            if (_currentLaneIndex < Manager<MapManager>.Instance.lanes.Count - 1)
            {
                _currentLaneIndex += 1;
            }
            else
            {
                _currentLaneIndex -= 1;
            }
        }
        else
        {
            if (_currentLaneIndex > 0)
            {
                _currentLaneIndex -= 1;
            }
            else
            {
                _currentLaneIndex += 1;
            }
        }
    }

    public void PlaceOnLane(int lane, int noPointAfterPlayer = 2)
    {
        CurrentLaneIndex = lane;
        transform.parent = Manager<MapManager>.Instance.lanes[lane];
        transform.localPosition = Vector3.zero;
        PathPoint nextPathPointAfterPlayer = Manager<MapManager>.Instance.NextPathPointAfterPlayer(noPointAfterPlayer);
        // Starting noPointAfterPlayer points past the player, the loop steps forward while the
        // point is still inside the visible world rect, so the spawn lands off-screen; the count
        // bounds the walk at the path's end.
        for (int i = 0; i < Manager<MapManager>.Instance.Path.Count - nextPathPointAfterPlayer.index; i++)
        {
            if (Utils.ScreenToWorldRect.Contains(nextPathPointAfterPlayer.point))
            {
                nextPathPointAfterPlayer = Manager<MapManager>.Instance.PathPoint(nextPathPointAfterPlayer.index + 1);
            }
            else
            {
                break;
            }
        }
        int lastPathPoint = nextPathPointAfterPlayer.index;
        // Any enabled car on this lane beyond the candidate raises it to that car's index + 2, and
        // the spawn is two points further, e.g. candidate 40 and a car at 45 give 47 and then
        // spawn 49. Because the candidate rises during the loop, later cars only count if they are
        // past the raised value.
        Manager<TrafficManager>.Instance.AllEnabledCarMono.ForEach((y) => {
            if (y.CurrPointIndex > lastPathPoint && y.CurrentLaneIndex == lane)
            {
                lastPathPoint = y.CurrPointIndex + 2;
            }
        });
        nextPathPointAfterPlayer = Manager<MapManager>.Instance.PathPoint(lastPathPoint + 2);
        CurrPointIndex = nextPathPointAfterPlayer.index;
        Vector3 crossDir = Manager<MapManager>.Instance.GetCrossDir(nextPathPointAfterPlayer.index);
        Vector3 dir = Manager<MapManager>.Instance.GetDir(nextPathPointAfterPlayer.index, 0.0f);
        transform.position = new Vector3(nextPathPointAfterPlayer.point.x, nextPathPointAfterPlayer.point.y, transform.position.z) + (CurrentLaneIndex - 2) * Manager<MapManager>.Instance.LaneWidth * crossDir;
        transform.rotation = Quaternion.FromToRotation(Vector3.up, dir);
        InitRb2D(dir);
    }

    int _initialIndex;

    /// <summary>
    /// Puts this entity on the given car's lane, distance × its own collider height along the path
    /// direction from that car, e.g. 0.9 × 2 = 1.8 units.
    /// </summary>
    public void PlaceAfter(MovingEntity car, float distance = 0.9f)
    {
        CurrentLaneIndex = car.CurrentLaneIndex;
        transform.parent = Manager<MapManager>.Instance.lanes[(int)car.CurrentLaneIndex];
        transform.localPosition = Vector3.zero;

        Vector3 dir = Manager<MapManager>.Instance.GetDir(car.CurrPointIndex, 0.0f);
        transform.position = car.transform.position + distance * Bc.size.y * dir;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

        PathPoint nextPathPoint = Manager<MapManager>.Instance.GetClosestPathPoint(transform.position, car.CurrPointIndex);
        CurrPointIndex = nextPathPoint.index;
        dir = Manager<MapManager>.Instance.GetDir(CurrPointIndex, nextPathPoint.f);
        transform.rotation = Quaternion.FromToRotation(Vector3.up, dir);

        InitRb2D(dir);
    }

    protected virtual void FixedUpdate()
    {
        if (_isDisabled)
        {
            return;
        }
        float laneWidth = Manager<MapManager>.Instance.LaneWidth;
        if (CurrPointIndex == -1)
        {
            CurrPointIndex = Manager<MapManager>.Instance.GetClosestPathPoint(transform.position, 1).index;
            _initialIndex = CurrPointIndex;
        }
        PathPoint nextPathPoint = Manager<MapManager>.Instance.GetClosestPathPoint(transform.position, CurrPointIndex);
        CurrPointIndex = nextPathPoint.index;
        Vector3 dirToNewPoint = Manager<MapManager>.Instance.GetDir(nextPathPoint.index, nextPathPoint.f);
        // The aim point is the smoothed path point pushed directionProjectioMultiplayer times the
        // path direction forward (3.5 by default), so the entity steers toward a point ahead of
        // itself.
        Vector3 carMoveTo = nextPathPoint.smoothPoint + Stats.directionProjectioMultiplayer * dirToNewPoint;

        carMoveTo = carMoveTo - transform.position;
        // Crossing with +z gives the path's right-hand perpendicular (y, −x): a path heading (0,
        // 1) yields (1, 0).
        carMoveTo = carMoveTo + (CurrentLaneIndex - 2) * laneWidth * Vector3.Cross(dirToNewPoint, new Vector3(0, 0, 1)).normalized;
        Debug.DrawRay(transform.position, new Vector3(carMoveTo.x, carMoveTo.y, transform.position.z), Color.red);

        // Speed is read before forces and drift trimming, and this earlier value decides the cap
        // check below.
        float vm = Rb2D.velocity.magnitude;
        // A crash suspends both gas and brake; hitBreak brakes at half acceleration, and _cutGas
        // only removes gas.
        if (!_justCrashed)
        {
            if (!hitBreak)
            {
                if (!_cutGas)
                {
                    Rb2D.AddForce(transform.up * Acceleration);
                }
            }
            else
            {
                Rb2D.AddForce(-transform.up * Acceleration * 0.5f);
            }
        }

        if (!_justCrashed)
        {
            float forwardRightRatio = 0.9f;
            // The threshold falls from maxSpeed/2 at DriftAmount 0 to 0 at 1, e.g. maxSpeed 10 and
            // 0.5 give 2.5. Above it, the full sideways speed is kept and skids are allowed; below
            // it, 10% is trimmed each step.
            if (RightVelocity().magnitude > Mathf.Lerp(_carStats.maxSpeed / 2.0f, 0, DriftAmount))
            {
                forwardRightRatio = 1.0f;
                _allowDrift = true;
            }
            else
            {
                _allowDrift = false;
            }
            Rb2D.velocity = ForwardVelocity() + RightVelocity() * forwardRightRatio * DumpDrift;
        }
        if (vm > MaxSpeed)
        {
            // Eases toward the cap by Time.deltaTime per step, which is the fixed timestep here
            // (0.02 gives 2%), so overspeed decays gradually.
            Rb2D.velocity = Vector2.Lerp(Rb2D.velocity, Vector2.ClampMagnitude(Rb2D.velocity, MaxSpeed), Time.deltaTime);
        }
        _prevDir = Vector2.Lerp(_prevDir, carMoveTo, Time.deltaTime * Steering);
        // The unsigned angle from up is negated when the direction leans right, since positive
        // body rotation turns counterclockwise; a lerp factor of 1 applies it at once.
        float angle = Vector2.Angle(_prevDir.normalized, new Vector2(0, 1)) * Mathf.Sign(-_prevDir.x);
        Rb2D.rotation = Mathf.Lerp(Rb2D.rotation, angle, 1.0f);
    }

    /// <summary>
    /// Overlapping crashes share one flag, so the first coroutine to finish clears it: one-second
    /// crashes at 0 s and 0.5 s end the window at 1 s.
    /// </summary>
    protected IEnumerator JustCrashed(float time)
    {
        _justCrashed = true;
        yield return new WaitForSeconds(time);
        _justCrashed = false;
    }

    protected Vector2 ForwardVelocity()
    {
        return transform.up * Vector2.Dot(Rb2D.velocity, transform.up);
    }

    protected Vector2 RightVelocity()
    {
        return transform.right * Vector2.Dot(Rb2D.velocity, transform.right);
    }

    GameObject ICar.gameObject
    {
        get
        {
            return this.gameObject;
        }
    }

    /// <summary>
    /// Runs while the object is active; while drift is allowed, each 0.3 units of movement since
    /// the last marks lays one skid per wheel, aligned with that movement.
    /// </summary>
    protected IEnumerator EnableSkids(Transform[] wheels, GameObject breakSkidPrefab, GameObject breakSkidsContainerPrefab)
    {
        while (true)
        {
            if (_allowDrift)
            {
                Vector3 dir = transform.position - _prevPos;
                if (dir.magnitude > 0.3f)
                {
                    for (int i = 0; i < wheels.Length; i++)
                    {
                        dir = dir.normalized;
                        CreateBreakSkid(wheels[i], dir, breakSkidPrefab, breakSkidsContainerPrefab);
                    }
                    // _prevPos only moves when marks are laid, so after a pause in drifting the
                    // next gap is measured from the last mark.
                    _prevPos = transform.position;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private void CreateBreakSkid(Transform wheel, Vector3 dir, GameObject breakSkidPrefab, GameObject breakSkidsContainerPrefab)
    {
        GameObject breakSkid = Manager<PoolManager>.Instance.GetObject(breakSkidPrefab);
        breakSkid.transform.position = wheel.position + new Vector3(0, 0, 1);
        breakSkid.transform.rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), dir);
        breakSkid.transform.localPosition = new Vector3(breakSkid.transform.localPosition.x, breakSkid.transform.localPosition.y, transform.position.z + 10);
    }
}
