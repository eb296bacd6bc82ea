/*
 * Shows the remaining time as a whole number and as a bar clipped to that time's fraction of a
 * maximum.
 */
using UnityEngine;

public class TimerBarUpdater : MonoBehaviour {

    public tk2dTextMesh timerText;
    public tk2dClippedSprite clippedBar;

    private float maxTime;

	void OnEnable () {
        Manager<TimeManager>.Instance.evtTimeAdded += TimeAdded;
	}

    void OnDisable()
    {
        if (Manager<TimeManager>.Instance != null)
        {
            Manager<TimeManager>.Instance.evtTimeAdded -= TimeAdded;
        }
    }

    void Start()
    {
        maxTime = Manager<MapManager>.Instance.CheckPointData.startTime;
    }

    void TimeAdded(float obj)
    {
        // The maximum resets to the new time left, so adding time refills the bar to full.
        maxTime = Manager<TimeManager>.Instance.TimeLeft;
    }
	
	// Update is called once per frame
	void Update () {
        // The int cast truncates, so 4.9 seconds shows as 4.
        timerText.text = ((int)Manager<TimeManager>.Instance.TimeLeft).ToString();
        // The Max guards against a zero maximum; for example, 15 left of 30 clips the bar to half.
        clippedBar.ClipRect = new Rect(0, 0, Manager<TimeManager>.Instance.TimeLeft / Mathf.Max(0.001f, maxTime), 1);
	}
}
