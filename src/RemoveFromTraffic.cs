/*
 * Looks up its own BoxCollider2D when destroyed and does nothing else.
 */
using UnityEngine;

public class RemoveFromTraffic : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }

    private void OnDestroy()
    {
        BoxCollider2D bc2d = GetComponent<BoxCollider2D>();
    }
}
