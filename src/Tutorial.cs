/*
 * Tutorial popup. On Start it shows the next tutorial line if tutorials are on and lines remain;
 * otherwise it hides. OK advances the saved index, exports progress and hides the panel.
 */
using UnityEngine;

public class Tutorial : Panel
{

    public tk2dTextMesh content;
    public tk2dUIItem okButton;

	private bool isShown = false;

	void OnEnable ()
    {
        okButton.OnClick += OnOk;
	}

    private void OnOk()
    {
        // Saving the advanced index before hiding means the next Start shows the following line.
        ManagerPersistent<DataManager>.Instance.Progress.tutorialIndex++;
        ManagerPersistent<DataManager>.Instance.ExportProgress();

        HidePanel();
    }

    // Use this for initialization
    void Start () 
    {
        // For example, with 3 lines and tutorialIndex 3 there is no line left, so the panel hides.
        if (ManagerPersistent<DataManager>.Instance.Progress.tutorial && ManagerPersistent<DataManager>.Instance.Progress.tutorialIndex < ManagerPersistent<DataManager>.Instance.tutorialLines.Count)
        {
            ShowPanel();
        }
        else
        {
            HidePanel();
        }
	}

    private void HidePanel()
    {
        Hide();
    }

    private void ShowPanel()
    {
        Show();
        content.text = ManagerPersistent<DataManager>.Instance.tutorialLines[ManagerPersistent<DataManager>.Instance.Progress.tutorialIndex];
    }
}
