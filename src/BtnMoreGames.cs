/*
 * Opens the games link held by the data manager through Application.OpenURL when the button on
 * this object is clicked.
 */
using UnityEngine;

public class BtnMoreGames : MonoBehaviour {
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
        Application.OpenURL(ManagerPersistent<DataManager>.Instance.gamesLink);
    }
}
