using UnityEngine;

/// <summary>
/// Deactivates the object when it falls half a screen below the bottom edge.
/// </summary>
public class DestroyBelowScreen : MonoBehaviour {
	
    private float screenHeight;

	// Use this for initialization
	void Start () {
        // The margin uses the width of the screen rectangle, stored under the name screenHeight.
        screenHeight = Utils.ScreenToWorldRect.width;
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.position.y < Utils.ScreenToWorldRect.yMin - screenHeight/2) {
            gameObject.SetActive(false);
        }
	}
}
