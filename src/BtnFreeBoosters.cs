/*
 * Button that asks the persistent manager to show free boosters when clicked. When that manager
 * later raises its free-boosters event, the grant is passed on to the power-ups manager.
 */
using UnityEngine;

public class BtnFreeBoosters : MonoBehaviour
{
    public tk2dUIItem uiitem;

    private void OnEnable()
    {
        // Falls back to a tk2dUIItem on the same object when none is assigned in the Inspector.
        if (uiitem == null)
        {
            uiitem = GetComponent<tk2dUIItem>();
        }
        if (uiitem != null)
        {
            uiitem.OnClick += ManagerPersistent<HeyZapManager>.Instance.ShowFreeBoosters;
        }
        ManagerPersistent<HeyZapManager>.Instance.evtFreeBoosters += FreeBoosters;
    }

    void FreeBoosters()
    {
        Manager<PowerUpsManager>.Instance.FreeBoosters();
    }

    private void OnDisable()
    {
        if (uiitem == null)
        {
            uiitem = GetComponent<tk2dUIItem>();
        }
        // Both handlers are removed only when the item and the persistent manager both still
        // exist.
        if (uiitem != null && ManagerPersistent<HeyZapManager>.Instance != null)
        {
            uiitem.OnClick -= ManagerPersistent<HeyZapManager>.Instance.ShowFreeBoosters;
            ManagerPersistent<HeyZapManager>.Instance.evtFreeBoosters -= FreeBoosters;
        }
    }
}
