using UnityEngine;

/// <summary>
/// Deactivates the object when it falls half a screen width below the bottom edge.
/// </summary>
public class DestroyBelowScreen : MonoBehaviour {
	
    private float screenWidth;

	// Use this for initialization
	void Start () {
        screenWidth = Utils.ScreenToWorldRect.width;
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.position.y < Utils.ScreenToWorldRect.yMin - screenWidth/2) {
            gameObject.SetActive(false);
        }
	}
}
