/*
 * Opens the Google Play leaderboards when the tk2d button on this same object is clicked,
 * listening only while enabled.
 */
using UnityEngine;

public class BtnRankings : MonoBehaviour {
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
        ManagerPersistent<GooglePlayManagerByWelnetor>.Instance.ShowLeaderboards();
    }
}
