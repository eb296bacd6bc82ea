using UnityEngine;

public static class Utils
{
    /// <summary>
    /// The world rectangle the main camera sees.
    /// </summary>
    public static Rect ScreenToWorldRect
    {
        get
        {
            return Camera.main.SpecificCameraToWorldRect();
        }
    }

    /// <summary>
    /// The world rectangle an orthographic camera sees, centred on the camera.
    /// </summary>
    public static Rect SpecificCameraToWorldRect(this Camera camera)
    {
        float height = 2f * camera.orthographicSize;
        float width = height * camera.aspect;
        Vector3 pos = camera.transform.position;
        return new Rect(pos.x - width / 2f, pos.y - height / 2f, width, height);
    }

    public static float GetDelta(float a, float b)
    {
        return Mathf.Abs(a - b);
    }
}
