using UnityEngine;

/// <summary>
/// Scene singleton. Instance is looked up when it is unset or the stored one was destroyed, and is
/// null when the scene has none.
/// </summary>
public class Manager<T> : LayersOfExecution where T : Manager<T>
{
    public static T instance;

    public static T Instance
    {
        get
        {
            // Unity's == treats a destroyed object as null, so a manager of an unloaded scene is
            // replaced by the live one.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
