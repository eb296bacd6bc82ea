using UnityEngine;

public class ExitOnEsc : MonoBehaviour, PanelManager.EscapeEnabled {

    public string sceneName;


#if UNITY_ANDROID
    public void DoEscape()
    {
        Debug.Log("yyyyyyyyy");
		AndroidDialog dialog = AndroidDialog.Create("Exit", "Are you sure you want to exit?", "Yes", "No");
		dialog.ActionComplete += OnDialogClose;
    }

	void OnDialogClose(AndroidDialogResult result) {
	    switch(result) {
	    case AndroidDialogResult.YES:			
            Application.Quit();
            break;
	    case AndroidDialogResult.NO:	
            break;
	    }
	}
#endif

    public void EnableEscape()
    {
        ManagerPersistent<PanelManager>.Instance.AddNewObject(this);
    }

    void Start()
    {
        EnableEscape();
    }

    void OnDestroy()
    {
        if (ManagerPersistent<PanelManager>.Instance != null)
        {
            ManagerPersistent<PanelManager>.Instance.RemoveLastObject(this);
        }
    }
}
