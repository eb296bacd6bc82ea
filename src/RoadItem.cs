/*
 * Roadside item placed 12 path points ahead of the player's car, at a random side offset. It is
 * kept in an ObjectsPool and disabled back into the pool once the car is more than 7 points past
 * it.
 */
using UnityEngine;

public class RoadItem : Recycleble
{
    public float min;
    public float max;
    
    private ObjectsPool<RoadItem> _objPool;
    private int _pointIndex = -1;

    public void Place(Transform container, ObjectsPool<RoadItem> objPool)
    {
        _objPool = objPool;
        _pointIndex = Manager<PlayerCarManager>.Instance.Car.CurrPointIndex + 12;
        var pathPoint = Manager<MapManager>.Instance.Path[_pointIndex];
        var crossDir = Manager<MapManager>.Instance.GetCrossDir(_pointIndex);

        // Picks a side: f is -1 or 1 with about equal odds. The offset is f times a random value
        // in [min, max] times the cross direction at that point.
        var f = (UnityEngine.Random.Range(0f, 1f) > 0.5f) ? -1 : 1;
        var sidePos = f * UnityEngine.Random.Range(min, max) * crossDir;
        
        transform.parent = container;
        transform.localPosition = Vector3.zero;
        
        // Keeps the current z, so only x and y follow the path point.
        transform.position = new Vector3(pathPoint.x + sidePos.x, pathPoint.y + sidePos.y , transform.position.z);   
        
        Enable();
    }
    
    public ObjectsPool<RoadItem> ObjPool
    {
        set { _objPool = value; }
    }
    
    public override void Enable()
    {
        if (_objPool != null)
        {
            _objPool.Enable(this);    
        }
        
        gameObject.SetActive(true);
    }

    public override void Disable()
    {
        if (_objPool != null)
        {
            _objPool.Disable(this);
        }
        
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        // -1 means the item is not yet placed. For example, an item placed at index 20 disables
        // once the car's index exceeds 27.
        if (_pointIndex != -1 && _pointIndex < Manager<PlayerCarManager>.Instance.Car.CurrPointIndex - 7)
        {
            Disable();
        }
    }
}
