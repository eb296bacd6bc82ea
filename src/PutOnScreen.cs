using UnityEngine;

/// <summary>
/// Puts its object at the top-left corner of the screen, keeping its depth.
/// </summary>
public class PutOnScreen : MonoBehaviour
{
    public void Init()
    {
        Rect screen = Utils.ScreenToWorldRect;
        transform.position = new Vector3(screen.xMin, screen.yMax, transform.position.z);
    }
}
