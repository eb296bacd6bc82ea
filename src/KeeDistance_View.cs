/*
 * Each physics step collects every car overlapping a box the size of this car's collider, placed
 * just ahead of it. The hits are kept in a field.
 */
using UnityEngine;

[RequireComponent(typeof(IOnRoad))]
public class KeeDistance_View : MonoBehaviour {
    
    private RaycastHit2D[] hits;
    private BoxCollider2D _bc;
    private IOnRoad _car_View;

    private int _noOfModifiers = 0;
	private int _maxNoOfModifiers = 3;
    
    void Start()
    {
        _car_View = GetComponent<IOnRoad>();
        _bc = GetComponent<BoxCollider2D>();    
    }

    void FixedUpdate()
    {
        // The centre is moved up a full box height along world y, so the box spans from the car's
        // front edge to one box length beyond it.
        hits = Physics2D.BoxCastAll(new Vector2(transform.position.x,transform.position.y + _bc.size.y), 
            _bc.size,
            transform.localEulerAngles.z,
            Vector2.zero,
            Mathf.Infinity,
            Manager<MapManager>.Instance.allCarsMask);

        for(int i = 0 ; i < hits.Length; i++) {
        }
    }
}
