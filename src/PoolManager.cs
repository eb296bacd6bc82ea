using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of prefabs: a copy that was deactivated is handed out again before a new one is
/// made.
/// </summary>
public class PoolManager : Manager<PoolManager>
{
    Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();

    public GameObject GetObject(GameObject prefab)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            _pools[prefab] = pool;
        }

        // Copies destroyed elsewhere compare equal to null and are dropped.
        pool.RemoveAll(go => go == null);

        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].activeSelf)
            {
                pool[i].SetActive(true);
                return pool[i];
            }
        }

        GameObject copy = Instantiate(prefab);
        pool.Add(copy);
        return copy;
    }
}
