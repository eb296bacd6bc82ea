using UnityEngine;

/// <summary>
/// Shows current XP out of the level's maximum, as in "40/100", set once at Start.
/// </summary>
public class UpdateXPProgress : MonoBehaviour
{

    public tk2dTextMesh text;

	// Use this for initialization
	void Start ()
    {
        text.text = ManagerPersistent<DataManager>.Instance.XP + "/" + ManagerPersistent<DataManager>.Instance.XPCurrMax;
	}
	
	// Update is called once per frame
	void Update ()
    {

	}
}
