/*
 * Shows this panel when the ad manager raises its ad-not-available event, and hides it on cancel
 * or at Start so it begins hidden.
 */
using UnityEngine;

public class AdsNotAvailablePanel : Panel {
    public tk2dUIItem btnCancel;

    void OnEnable()
    {
        btnCancel.OnClick += Hide;
        ManagerPersistent<HeyZapManager>.Instance.evtAdNotAvailable += Show;
    }
    void OnDisable()
    {
        btnCancel.OnClick -= Hide;
        // During teardown the manager may already be gone, so the unsubscribe is skipped then.
        if (ManagerPersistent<HeyZapManager>.Instance != null)
        {
            ManagerPersistent<HeyZapManager>.Instance.evtAdNotAvailable -= Show;
        }
    }

    void Start()
    {
        Hide();
    }
}
