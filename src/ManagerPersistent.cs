using UnityEngine;

/// <summary>
/// Singleton that lives through scene loads. The first copy is kept with DontDestroyOnLoad; any
/// later copy removes itself.
/// </summary>
public class ManagerPersistent<T> : Manager<T> where T : ManagerPersistent<T>
{
    protected virtual void Awake()
    {
        KeepOnlyOne();
    }

    /// <summary>
    /// GameManager.Awake may call Init before this object's Awake, so the check runs here too.
    /// It is safe to repeat.
    /// </summary>
    public override void Init()
    {
        base.Init();
        KeepOnlyOne();
    }

    void KeepOnlyOne()
    {
        if (instance == null)
        {
            instance = (T)this;
        }

        if (instance == this)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
