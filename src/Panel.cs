/*
 * Base for popup panels. Show registers the panel with PanelManager for escape handling and
 * activates the panel object; Hide deactivates it and deregisters it.
 */
using UnityEngine;

public abstract class Panel : MonoBehaviour, PanelManager.EscapeEnabled
{
    public GameObject panel;

    public virtual void Show()
    {
        EnableEscape();
        panel.SetActive(true);
    }

    public virtual void Hide()
    {
        panel.SetActive(false);

        ManagerPersistent<PanelManager>.Instance.RemoveLastObject(this);
    }

    public virtual void EnableEscape()
    {
        ManagerPersistent<PanelManager>.Instance.AddNewObject(this);
    }

    /// <summary>
    /// Escape goes through Hide, so a subclass that overrides Hide also changes what escape does.
    /// </summary>
    public void DoEscape()
    {
        ManagerPersistent<PanelManager>.Instance.RemoveLastObject(this);
        
        Hide();
    }

}
