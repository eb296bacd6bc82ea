// Stand-in for the Android Native plug-in: the singleton base that lazily makes a persistent object holding T.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }

    // Destroys the instance; the next Instance makes a fresh one.
    public static void Reset()
    {
        if (instance != null)
            Destroy(instance.gameObject);
        instance = null;
    }
}
