/*
 * Offers to continue a race after time runs out. A time-out from the time manager works out the
 * coin cost, shows a time-out notice and, 2.1 seconds later, shows the panel with a countdown bar.
 * A confirmed coin payment or the persistent manager's continue-race event hides the panel, adds
 * extraTime and resumes the map. If the bar runs out first, the EndRace scene loads. The back
 * button halves the countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ContinueRacePanel : MonoBehaviour
{
    [Header("Panels")]
    public Transform panel;
    public Transform timeOut;
    public tk2dUIItem backButton;
    public tk2dTextMesh extraTimeText;
    public tk2dTextMesh coinsNeeded;
    public tk2dUIItem btnVideoAds;
    public tk2dUIItem btnCoins;
    public ContinueRaceBarTimer barTimer;

    /// <summary>
    /// Number of time-outs so far in this scene, used to choose the coin cost of the next continue.
    /// </summary>
    int _noTimes;
    int _coinsNeeded;
    [Header("Other")]
    public float waitTime = 5f;
    public float extraTime = 10f;
    private void OnEnable()
    {
        barTimer.evtTimeFinished += TimeFinished;
        Manager<TimeManager>.Instance.evtTimeOut += OnTimeOut;

        btnCoins.OnClick += BuyWithCoins;
        btnVideoAds.OnClick += BuyWithVideo;

        ManagerPersistent<HeyZapManager>.Instance.evtContinueRace += ContinueRace;
        backButton.OnClick += BackTap;
    }

    private void BuyWithVideo()
    {
       ManagerPersistent<HeyZapManager>.Instance.ShowContinueRace();
    }

    private void BackTap()
    {
        barTimer.MakeItHalf();
    }

    private void BuyWithCoins()
    {
        // The dialog only asks; the balance is checked in OnDialogClose once the user answers.
        AndroidDialog dialog = AndroidDialog.Create("Continue Race", "Continue race for "+_coinsNeeded+" coins?", "Yes", "No");
        dialog.ActionComplete += OnDialogClose;
    }
    void OnDialogClose(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
                // A balance equal to the cost is enough here; with too few coins the coins panel
                // opens instead and the countdown keeps running.
                if (_coinsNeeded <= ManagerPersistent<CoinsManager>.Instance.Coins)
                {
                    ContinueRace();
                }
                else
                {
                    ManagerPersistent<CoinsManager>.Instance.ShowCoinsPanel();
                }
                break;
            case AndroidDialogResult.NO:
                break;
        }
    }

    /// <summary>
    /// Hides the panel, then adds extraTime (10 seconds by default) to the time left before the map
    /// manager resumes the race.
    /// </summary>
    void ContinueRace()
    {
        Hide();
        Manager<TimeManager>.Instance.TimeLeft += extraTime;
        Manager<MapManager>.Instance.ContinueRace();
    }

    private void OnDisable()
    {
        barTimer.evtTimeFinished -= TimeFinished;
        if (Manager<TimeManager>.Instance != null)
        {
            Manager<TimeManager>.Instance.evtTimeOut -= OnTimeOut;
        }
        if (ManagerPersistent<HeyZapManager>.Instance != null)
        {
            ManagerPersistent<HeyZapManager>.Instance.evtContinueRace -= ContinueRace;
        }
    }

    void TimeFinished()
    {
        SceneManager.LoadScene("EndRace");
    }

    void OnTimeOut()
    {
        // The cost is looked up before the count is incremented, so the first time-out uses count
        // 0, the second 1, and so on.
        _coinsNeeded = ManagerPersistent<DataManager>.Instance.CoinsForExtraTime(_noTimes);
        _noTimes++;
        timeOut.gameObject.SetActive(true);
        // The wait gives the time-out notice 2.1 seconds on screen before the panel appears.
        StartCoroutine(WaitABitAndShow(2.1f));
    }

    IEnumerator WaitABitAndShow(float v)
    {
        float timePassed = 0;
        while (timePassed < v)
        {
            timePassed += tk2dUITime.deltaTime;
            yield return null;
        }
        Show();
    }

    void Show()
    {
        panel.gameObject.SetActive(true);

        // With the default extraTime of 10 this reads +10 followed by a double quote.
        extraTimeText.text = "+" + extraTime + '"';
        coinsNeeded.text = _coinsNeeded.ToString();

        // If no choice is made within waitTime seconds, TimeFinished ends the race.
        barTimer.StartCountDown(waitTime);
    }
    void Hide()
    {
        panel.gameObject.SetActive(false);
    }
    void Start()
    {
        // Both start hidden, and only OnTimeOut and Show reveal them.
        panel.gameObject.SetActive(false);
        timeOut.gameObject.SetActive(false);
    }
}
