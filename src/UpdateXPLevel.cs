/*
 * Writes DataManager's XP level, cast to int, into the number text once, on Start.
 */
using UnityEngine;

public class UpdateXPLevel : MonoBehaviour
{

	// Use this for initialization
	void Start () 
    {
        UpdateIt((int)ManagerPersistent<DataManager>.Instance.XPLevel);
	}

    public tk2dTextMesh number;

    private void UpdateIt(int i)
    {
        number.text = i.ToString();
    }




}
