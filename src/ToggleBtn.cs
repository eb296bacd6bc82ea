/*
 * Shows the off-layer sprite when toggled off and hides it when toggled on; does nothing if no
 * layer is set.
 */
using UnityEngine;

public class ToggleBtn : MonoBehaviour 
{
	public tk2dSprite offLayer;

	// Use this for initialization
	void Start () 
	{

	}

	public void Toggle(bool on)
	{
		if(offLayer != null)
		{
		    offLayer.gameObject.SetActive(!on);
		}
	}
	
}
