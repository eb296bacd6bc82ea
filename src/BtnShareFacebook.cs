/*
 * Hooks a tk2d UI item's click to FacebookManager's ShareScore while this object is enabled, and
 * unhooks it on disable so enable cycles don't stack handlers.
 */
using UnityEngine;


public class BtnShareFacebook : MonoBehaviour
{
    public tk2dUIItem uiitem;

    void OnEnable()
    {
        if (uiitem == null)
        {
            uiitem = GetComponent<tk2dUIItem>();
        }

        if (uiitem != null)
        {
            uiitem.OnClick += ManagerPersistent<FacebookManager>.Instance.ShareScore;
        }
    }

    void OnDisable()
    {
        if (uiitem == null)
        {
            uiitem = GetComponent<tk2dUIItem>();
        }

        // Skips unhooking when the manager instance is null, so OnDisable never dereferences a
        // missing manager.
        if (uiitem != null && ManagerPersistent<FacebookManager>.Instance != null)
        {
            uiitem.OnClick -= ManagerPersistent<FacebookManager>.Instance.ShareScore;
        }
    }

}
