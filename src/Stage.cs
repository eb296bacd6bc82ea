/*
 * Serializable data for one map stage: unlock costs, texts, a name taken from the map type, and a
 * lock flag.
 */
using UnityEngine;

[System.Serializable]
public class Stage
{
    int id;
    public MapType mapType;
    public string name
    {
        get { return mapType.ToString(); }
    }
    public string title;
    public string description;
    public string descriptionToUnlock;
    public int gemsToUnlock;
    public int levelToUnlock;

    /// <summary>
    /// isLocked is private and has no SerializeField, so Unity does not save it; it is set at
    /// runtime instead.
    /// </summary>
    bool isLocked;
    public bool IsLocked
    {
        get { return isLocked; }
        set { isLocked = value; }
    }
}
