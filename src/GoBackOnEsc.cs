/*
 * Registers itself in PanelManager's escape list on Start. When escape fires, it removes itself
 * and loads the scene named in sceneName. It also removes itself when destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoBackOnEsc : MonoBehaviour, PanelManager.EscapeEnabled
{
    public string sceneName;
    
    public void DoEscape()
    {
        ManagerPersistent<PanelManager>.Instance.RemoveLastObject(this);
        SceneManager.LoadScene(sceneName);
    }

    public void EnableEscape()
    {
        ManagerPersistent<PanelManager>.Instance.AddNewObject(this);   
    }
	// Use this for initialization
	void Start ()
	{
	    EnableEscape();
	}

    void OnDestroy()
    {
        // The null check lets destruction go ahead when the persistent PanelManager is already
        // gone.
        if (ManagerPersistent<PanelManager>.Instance != null)
        {
            ManagerPersistent<PanelManager>.Instance.RemoveLastObject(this);
        }
    }
	
}
