/*
 * Toggles the tutorial setting on click and sends a "Toggle" message to other components on this
 * object, both at Start and after each click.
 */
using UnityEngine;



public class BtnTutorial : MonoBehaviour {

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
        ManagerPersistent<DataManager>.Instance.ToggleTutorial();
        UpdateToggle();
    }

    void Start()
    {
        UpdateToggle();
    }

    void UpdateToggle()
    {
        // The flag is negated before it is sent, so the toggle reads as on when the tutorial flag
        // is false.
        gameObject.SendMessage("Toggle", !ManagerPersistent<DataManager>.Instance.Progress.tutorial, SendMessageOptions.DontRequireReceiver);
    }
}
