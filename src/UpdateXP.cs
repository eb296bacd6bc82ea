// update xp progress bar
using UnityEngine;

/// <summary>
/// The XP ratio sets the bar's clip width once at Start.
/// </summary>
public class UpdateXP : MonoBehaviour
{
  public tk2dClippedSprite bar;

	void OnEnable()
    {
	}
	
	void OnDisable()
	{
	}

	// Use this for initialization
	void Start () 
    {
        UpdateBar(ManagerPersistent<DataManager>.Instance.XPRatio);
	}



  void UpdateBar(float i)
  {
    bar.ClipRect = new Rect(0, 0, i, 1);
  }


}
