/*
 * Pool of Recycleble components capped at maxAllowed. CreateObj instantiates a random prefab while
 * the total is under the cap, otherwise reuses a random disabled object, and returns null when the
 * cap is hit with nothing disabled. Enable and Disable move an object between the two lists;
 * RoadItem calls them from its own Enable and Disable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ObjectsPool<T> where T : Recycleble
{
    public List<GameObject> prefabs;
    
    public int maxAllowed = 5;
    
     List<T> _objsDisabled = new List<T>();
     List<T> _objsEnabled = new List<T>();

    public  T CreateObj()
    {
        T obj = null;

        // For example, maxAllowed 5 with 3 enabled and 2 disabled gives a total of 5, so no new
        // instance is made and a disabled one is reused.
        if (CountEnabled + CountDisabled < maxAllowed)//create
        {
            obj = GameObject.Instantiate(prefabs[UnityEngine.Random.Range(0,prefabs.Count)].gameObject).GetComponent<T>();
        }
        else if (CountDisabled > 0) //reuse
        {
            obj = RandomDisabled;
        }
        
        if (obj != null)
        {
            // Moves the object to the enabled list before calling obj.Enable. If that call comes
            // back here, as RoadItem's does once its pool is set, the Contains check keeps it from
            // being added twice.
            Enable(obj);
            obj.Enable();
        }
        return obj;
    }

    /// <summary>
    /// Repeat calls are harmless: Contains blocks duplicates, and Remove on an absent item changes
    /// nothing.
    /// </summary>
    public  void Enable(T obj)
    {
        if (!_objsEnabled.Contains(obj))
        {
            _objsEnabled.Add(obj);
        }
        
        _objsDisabled.Remove(obj);
    }

     public void Disable(T obj)
    {
        if (!_objsDisabled.Contains(obj))
        {
            _objsDisabled.Add(obj);
        }
        
        _objsEnabled.Remove(obj);
    }
    
    //getters
    //get all enabled objects
    public List<T> EnabledList
    {
        get { return _objsEnabled; }
    }

    public List<T> DisabledList
    {
        get { return _objsDisabled; }
    }

    //get a random disabled
    public T RandomDisabled
    {
        get
        {
            if (CountDisabled > 0)
            {
                return _objsDisabled[UnityEngine.Random.Range(0,CountDisabled)];
            }
            else
            {
                return null;
            }
        }
    }

    public int CountEnabled
    {
        get { return _objsEnabled.Count; }
    }

    public int CountDisabled
    {
        get { return _objsDisabled.Count; }
    }
}
