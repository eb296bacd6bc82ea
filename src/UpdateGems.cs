/*
 * Keeps this object's text mesh showing GemsManager's total. Start writes the current value, and
 * evtGemsUpdated rewrites it on each change while the object is enabled.
 */
using UnityEngine;

public class UpdateGems : MonoBehaviour
{
	private tk2dTextMesh text;

	void OnEnable()
    {
		text = GetComponent<tk2dTextMesh>();
        ManagerPersistent<GemsManager>.Instance.evtGemsUpdated += UpdateText;	
	}
	
	void OnDisable()
	{
		if(ManagerPersistent<GemsManager>.Instance != null)
		{
		    ManagerPersistent<GemsManager>.Instance.evtGemsUpdated -= UpdateText;	
		}
	}

	// Use this for initialization
	void Start () 
    {
        // Works because OnEnable, which runs first, has already fetched the text mesh.
        UpdateText(ManagerPersistent<GemsManager>.Instance.Gems);
	}

	
	
	private void UpdateText(int i)
    {
        if (text != null)
        {
             text.text = i.ToString();
        }
	}


}
