using UnityEngine;

/// <summary>
/// Base of every object GameManager.Awake initialises: it calls Init on each one in the scene.
/// </summary>
public class LayersOfExecution : MonoBehaviour
{
    public virtual void Init()
    {
    }
}
