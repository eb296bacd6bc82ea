/// <summary>
/// Boosted car values and how long they last.
/// </summary>
public struct SpeedMod
{
    public float acceleration;
    public float maxSpeed;
    public float steering;
    public float duration;
}
