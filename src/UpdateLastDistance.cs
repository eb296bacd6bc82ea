/*
 * Writes the saved distance from the last run into the text mesh once, on Start.
 */
using UnityEngine;

public class UpdateLastDistance : MonoBehaviour
{

    public tk2dTextMesh text;

	// Use this for initialization
	void Start ()
    {
        text.text = ManagerPersistent<DataManager>.Instance.Progress.lastDistance.ToString();
	}

}
