/*
 * Each physics step finds every collectible overlapping the car's box. Each one is sent
 * JustCollected, which is ignored if it has no receiver, and then destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(IOnRoad))]
public class CoinCollector_View : MonoBehaviour {
    IOnRoad onRoad;

    RaycastHit2D[] collectibleHits;

    void Start()
    {
        onRoad = GetComponent<IOnRoad>();
    }
    void FixedUpdate()
    {
        // A zero direction turns the cast into an overlap test at the car's position, using the
        // collider's size and the car's z rotation.
        collectibleHits = Physics2D.BoxCastAll(transform.position,
           onRoad.bc.size,
           transform.localEulerAngles.z,
           Vector2.zero,
           Mathf.Infinity,
           Manager<MapManager>.Instance.collectiblesMask);

        if (collectibleHits.Length > 0) {
            for (int i = 0; i < collectibleHits.Length; i++) {
                GameObject collectible = collectibleHits[i].transform.gameObject;

                collectible.SendMessage("JustCollected", SendMessageOptions.DontRequireReceiver);
                Destroy(collectible);

            }
        }
    }
}
