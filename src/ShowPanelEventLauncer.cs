/*
 * Raises show and hide events on request; each method does nothing when it has no subscribers.
 */
using UnityEngine;

public class ShowPanelEventLauncer : MonoBehaviour {

    public event System.Action evtShowPanel;
    public event System.Action evtHidePanel;

    public void ShowPanel()
    {
        if(evtShowPanel != null)
        {
            evtShowPanel();
        }
    }

    public void HidePanel()
    {
        if(evtHidePanel!=null)
        {
            evtHidePanel();
        }
    }
}
