/*
 * While enabled, forwards each click on this object's tk2dUIItem to the persistent manager's
 * ShowFreeCoins.
 */
using UnityEngine;

public class BtnFreeCoins : MonoBehaviour
{
    tk2dUIItem _btn;
    private void OnEnable()
    {
        // The component is looked up again on each enable, and without it no click is handled.
        _btn = GetComponent<tk2dUIItem>();
        if (_btn != null)
        {
            _btn.OnClick += DoClick;
        }
    }

    void OnDisable()
    {
        if (_btn != null)
        {
            _btn.OnClick -= DoClick;
        }
    }

    void DoClick()
    {
        ManagerPersistent<HeyZapManager>.Instance.ShowFreeCoins();
    }
}
