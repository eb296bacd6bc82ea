/*
 * Pause menu panel. Showing it, from the pause button or the map's pause event, pauses the map,
 * and Continue hides it and resumes. Restart reloads GamePlay only when energy is at least 1 or
 * energy is frozen; otherwise it opens the not-enough-energy panel. Home loads CarsSelection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PausePanel : Panel {

	public NotEnoughEnergyPanel notEnoughEnergyPanel;

	public tk2dUIItem  btnPause,btnContinue,btnRestart,btnHome;

	void OnEnable(){
		btnPause.OnClick += Show;

		btnContinue.OnClick += Hide;
		btnHome.OnClick  += GoHome;
		btnRestart.OnClick  += Restart;

		MapManager.Instance.evtShowPausePanel += Show;
	}

	void OnDisable(){
		btnPause.OnClick -= Show;
		btnContinue.OnClick -= Hide;
		btnHome.OnClick  -= GoHome;
		btnRestart.OnClick  -= Restart;
		if (MapManager.Instance != null) {
			MapManager.Instance.evtShowPausePanel -= Show;
		}

	}

	void Restart(){
		if (EnergyManager.Instance.EnergyLevel < 1 && !EnergyManager.Instance.IsEnergyFreezed) {
			ShowNotEnoughEnergy();
			return;
		}
		// Time.timeScale is global and survives a scene load, so it is set back to 1 first.
		Time.timeScale = 1;
		SceneManager.LoadScene ("GamePlay");
	}

	void ShowNotEnoughEnergy(){
		notEnoughEnergyPanel.Show ();
	}

	void GoHome(){
		Time.timeScale = 1;
		SceneManager.LoadScene ("CarsSelection");
	}

	public override void Show(){
        Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
		base.Show();
		MapManager.Instance.Pause();


	}

	public override void Hide(){
        Debug.Log("iiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiii");
		base.Hide();
		MapManager.Instance.Resume();
	}

    void Start()
    {
        // Calls base.Hide directly so that starting hidden does not call MapManager.Resume.
        base.Hide();
    }

	void OnDestroy(){
		if (PanelManager.Instance != null) {
			PanelManager.Instance.RemoveLastObject (this);
		}
	}
}
