/*
 * Redraws the energy HUD: count text, freeze icon, and a bar clipped to EnergyFraction. It runs
 * once on Start and again on every evtEnergyUpdated.
 */
using UnityEngine;

public class UpdateEnergy : MonoBehaviour 
{
  public tk2dClippedSprite sprite;
  public tk2dSprite freeze;
  public tk2dTextMesh noOfEnergy;

  void OnEnable()	
  {
      ManagerPersistent<EnergyManager>.Instance.evtEnergyUpdated += UpdateIt;
  }

  void OnDisable()
  {
      if (ManagerPersistent<EnergyManager>.Instance != null)
      {
          ManagerPersistent<EnergyManager>.Instance.evtEnergyUpdated -= UpdateIt;
      }
  }

  private void UpdateIt(int no)
  {
      freeze.gameObject.SetActive(ManagerPersistent<EnergyManager>.Instance.IsEnergyFreezed);
      noOfEnergy.text = no.ToString();
      // The clip width is the fraction, so 0.25 shows a quarter of the sprite's width from its
      // left edge.
      sprite.ClipRect = new Rect(0, 0, ManagerPersistent<EnergyManager>.Instance.EnergyFraction, 1);
  }


	// Use this for initialization
	void Start ()
	{
	    UpdateIt(ManagerPersistent<EnergyManager>.Instance.EnergyLevel);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
