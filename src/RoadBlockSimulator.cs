/*
 * Every physics step, box-casts the area of this object's BoxCollider2D against the traffic layer
 * mask. Each CarTrafficSimulator found is recorded in carsTrafic, and each one is added only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadBlockSimulator : MonoBehaviour {

    BoxCollider2D box;
    [SerializeField]
    List<CarTrafficSimulator> carsTrafic = new List<CarTrafficSimulator>();

    // Use this for initialization
    void Start () {
        box = GetComponent<BoxCollider2D>();
    }

     void OnDestroy()
    {
    }


    void FixedUpdate () {
        // A zero direction means the cast only tests overlaps at the current position. The box has
        // no rotation and takes the collider's size.
        RaycastHit2D[] hits = Physics2D.BoxCastAll(transform.position, box.size, 0, Vector2.zero, Mathf.Infinity, Manager<MapManager>.Instance.trafficMask);
        if (hits != null)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                CarTrafficSimulator cts = hits[i].transform.GetComponent<CarTrafficSimulator>();
                if (cts != null)
                {
                    if (!carsTrafic.Contains(cts))
                    {
                        carsTrafic.Add(cts);
                    }
                }
            }
        }
    }
}
