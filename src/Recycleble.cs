/*
 * Enable/Disable contract for pooled objects; the abstract MonoBehaviour form lets ObjectsPool
 * require components.
 */
using UnityEngine;

public interface IRecycleble
{
    void Disable();
    void Enable();
}

public abstract class Recycleble : MonoBehaviour, IRecycleble
{
    public abstract void Disable();
    public abstract void Enable();
}
