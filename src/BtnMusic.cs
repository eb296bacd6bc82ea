/*
 * Toggles the music setting on click. It sends the resulting state to other components on this
 * object as a "Toggle" message, and also sends it once at Start.
 */
using UnityEngine;


public class BtnMusic : MonoBehaviour{

    tk2dUIItem _btn;
    void OnEnable()
    {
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
        ManagerPersistent<DataManager>.Instance.ToggleMusic();
        UpdateToggle();
    }

    void Start()
    {
        UpdateToggle();
    }

    void UpdateToggle()
    {
        // DontRequireReceiver stops SendMessage from logging an error when no component handles
        // Toggle.
        gameObject.SendMessage("Toggle", ManagerPersistent<DataManager>.Instance.Progress.music, SendMessageOptions.DontRequireReceiver);
    }
}
