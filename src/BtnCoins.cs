/*
 * Opens the coins shop panel on click by subscribing the coins manager's method to the button
 * while enabled.
 */
using UnityEngine;

public class BtnCoins : MonoBehaviour {
    public tk2dUIItem uiitem;

    void OnEnable()
    {
        uiitem.OnClick += ManagerPersistent<CoinsManager>.Instance.ShowCoinsPanel;
    }
    void OnDisable()
    {
        if (ManagerPersistent<CoinsManager>.Instance != null)
        {
            uiitem.OnClick -= ManagerPersistent<CoinsManager>.Instance.ShowCoinsPanel;
        }
    }
}
