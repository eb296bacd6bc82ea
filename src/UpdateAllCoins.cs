/*
 * Keeps this object's text mesh showing CoinsManager's total. Start writes the current value, and
 * evtCoinsUpdated rewrites it on each change while the object is enabled.
 */
using UnityEngine;

public class UpdateAllCoins : MonoBehaviour
{
	private tk2dTextMesh text;

	void OnEnable()
    {
		// Fetched in OnEnable, which runs before Start, so the first UpdateText has a target.
		text = GetComponent<tk2dTextMesh>();
        ManagerPersistent<CoinsManager>.Instance.evtCoinsUpdated += UpdateText;	
	}
	
	void OnDisable()
	{
		if(ManagerPersistent<CoinsManager>.Instance != null)
		{
		    ManagerPersistent<CoinsManager>.Instance.evtCoinsUpdated -= UpdateText;	
		}
	}

	// Use this for initialization
	void Start () 
    {
        UpdateText(ManagerPersistent<CoinsManager>.Instance.Coins);
	}

	
	
	private void UpdateText(int i)
    {
        if (text != null)
        {
             text.text = i.ToString();
        }
	}


}
