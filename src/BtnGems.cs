/*
 * Opens the gems shop panel on click. The button falls back to this object's tk2dUIItem when none
 * is assigned.
 */
using UnityEngine;

public class BtnGems : MonoBehaviour {

    public tk2dUIItem uiitem;

    void OnEnable()
    {
        if (uiitem == null)
        {
            uiitem = GetComponent<tk2dUIItem>();
        }
        if (uiitem != null)
        {
            uiitem.OnClick += ManagerPersistent<GemsManager>.Instance.ShowGemsPanel;
        }
    }
    void OnDisable()
    {
        if (uiitem == null)
        {
            uiitem = GetComponent<tk2dUIItem>();
        }
        // Skips unsubscribing when the manager is already gone, as happens during shutdown.
        if (uiitem != null&&ManagerPersistent<GemsManager>.Instance!=null)
        {
            uiitem.OnClick -= ManagerPersistent<GemsManager>.Instance.ShowGemsPanel;
        }
    }
}
