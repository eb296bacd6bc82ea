/*
 * Shows coins from MapManager: 0 on Start, then whatever value evtNewCoin passes while the object
 * is enabled.
 */
using UnityEngine;

public class UpdateCoins : MonoBehaviour
{
	private tk2dTextMesh text;

	void OnEnable()
    {
		text = GetComponent<tk2dTextMesh>();
		Manager<MapManager>.Instance.evtNewCoin += UpdateText;	
	}
	
	void OnDisable()
	{
		if(Manager<MapManager>.Instance != null)
		{
			Manager<MapManager>.Instance.evtNewCoin -= UpdateText;	
		}
	}

	// Use this for initialization
	void Start () 
    {
        UpdateText(0);
	}

	
	
	private void UpdateText(int i)
    {
        if (text != null)
        {
             text.text = i.ToString();
        }
	}


}
