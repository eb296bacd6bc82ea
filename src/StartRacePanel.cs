/*
 * Start-of-race screen. The play button hides the panel and runs a countdown that shows 3, 2, 1
 * and GO one second apart, each with a tick sound, then starts the race one second after GO. The
 * earlier texts are not hidden.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class StartRacePanel : MonoBehaviour {

    public tk2dUIItem playBtn;

    public Transform panel;

    public GameObject text1, text2, text3, textGO;

    void OnEnable()
    {
        playBtn.OnClick += Play;    
    }

    void OnDisable()
    {
        playBtn.OnClick -= Play;    
    }

	void Start () {
        panel.gameObject.SetActive(true);
	}

    void Play()
    {
        panel.gameObject.SetActive(false);
        StartCoroutine(CountDown());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the countdown stretches or halts with Time.timeScale.
    /// </summary>
    IEnumerator CountDown()
    {
        text3.SetActive(true);
        MasterAudio.PlaySound("TickLow");
        yield return new WaitForSeconds(1);

        text2.SetActive(true);
        MasterAudio.PlaySound("TickMed");
        yield return new WaitForSeconds(1);

        text1.SetActive(true);
        MasterAudio.PlaySound("TickHigh");
        yield return new WaitForSeconds(1);

        textGO.SetActive(true);     
        MasterAudio.PlaySound("TickHigh");
        yield return new WaitForSeconds(1);

        Manager<MapManager>.Instance.StartRace();
    }

}
