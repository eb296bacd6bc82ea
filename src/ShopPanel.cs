/*
 * A shop panel for coins, energy or gems that slides into view with a back button and a dark
 * overlay, then slides out again. Based on shopType it listens to the matching manager's show and
 * hide events, plus an optional launch button and the back button. Start measures the screen,
 * records on-screen positions and parks everything off screen. Show and Hide run coroutines
 * between these positions, and the final base.Hide waits until the fade-out ends.
 */
using UnityEngine;
using System.Collections;

public class ShopPanel : Panel {

    [Header("Camera")]
    public Camera theCamera;

    [Header("Shop")]
    public ShopType shopType;

    [Header("Panels/Buttons")]
    public tk2dUIItem btnBack;
    public Transform blackScreen;

    [Header("Remote Launcer")]
    public tk2dUIItem launchBtn;

    /// <summary>
    /// The initial positions are the on-screen resting places; the final positions are the
    /// off-screen parked places.
    /// </summary>
    Vector3 initialPos_btnBack;
    Vector3 initialPos_panel;

    Vector3 finalPos_btnBack;
    Vector3 finalPos_panel;

    /// <summary>
    /// Keeps a repeated Show or Hide from starting a second slide.
    /// </summary>
    bool isShown;

    [Header("Animation Stats")]
    public float timeToFadeOut=0.5f;

    void OnEnable()
    {
        if (launchBtn != null)
        {
            launchBtn.OnClick += Show;
        }

        if (shopType == ShopType.CoinsShop)
        {
            ManagerPersistent<CoinsManager>.Instance.evtShowPanel += Show;
            ManagerPersistent<CoinsManager>.Instance.evtHidePanel += Hide;
        }
        if (shopType == ShopType.EnergyShop)
        {
            ManagerPersistent<EnergyManager>.Instance.evtShowPanel += Show;
            ManagerPersistent<EnergyManager>.Instance.evtHidePanel += Hide;
        }
        if (shopType == ShopType.GemsShop)
        {
            ManagerPersistent<GemsManager>.Instance.evtShowPanel += Show;
            ManagerPersistent<GemsManager>.Instance.evtHidePanel += Hide;
        }
        btnBack.OnClick += Hide;
    }
    void OnDisable()
    {
        if (launchBtn != null)
        {
            launchBtn.OnClick -= Show;
        }
        if (shopType == ShopType.CoinsShop&&ManagerPersistent<CoinsManager>.Instance!=null)
        {
            ManagerPersistent<CoinsManager>.Instance.evtShowPanel -= Show;
            ManagerPersistent<CoinsManager>.Instance.evtHidePanel -= Hide;
        }
        if (shopType == ShopType.EnergyShop&&ManagerPersistent<EnergyManager>.Instance!=null)
        {
            ManagerPersistent<EnergyManager>.Instance.evtShowPanel -= Show;
            ManagerPersistent<EnergyManager>.Instance.evtHidePanel -= Hide;
        }
        if (shopType == ShopType.GemsShop&&ManagerPersistent<GemsManager>.Instance!=null)
        {
            ManagerPersistent<GemsManager>.Instance.evtShowPanel -= Show;
            ManagerPersistent<GemsManager>.Instance.evtHidePanel -= Hide;
        }
        if (btnBack != null)
        {
            btnBack.OnClick -= Hide;
        }
    }

	// Use this for initialization
	void Start () {
        PutOnScreen putOnScreen = btnBack.GetComponent<PutOnScreen>();
        // Init runs first so the back button is in its on-screen spot when its position is
        // recorded below. The component is then disabled.
        putOnScreen.Init();
        putOnScreen.enabled = false;

        Rect screenRect;
        // With no camera assigned, the main screen rect is used.
        if (theCamera == null)
        {
            screenRect = Utils.ScreenToWorldRect;
        }
        else
        {
            screenRect = Utils.SpecificCameraToWorldRect(theCamera);
        }
        initialPos_btnBack = btnBack.transform.position;
        initialPos_panel = new Vector3(screenRect.center.x, screenRect.center.y, panel.transform.position.z);

        // The back button is parked as far above the top edge as it sat below it. Example: yMax 5
        // and button y 4 give 5 + 1 = 6.
        finalPos_btnBack = new Vector3(initialPos_btnBack.x, screenRect.yMax+Mathf.Abs(screenRect.yMax-initialPos_btnBack.y), initialPos_btnBack.z);
        // The panel is parked one screen height below the bottom edge. Example: yMin -5 and height
        // 10 give -15.
        finalPos_panel = new Vector3(initialPos_panel.x, screenRect.yMin-screenRect.height, initialPos_panel.z);

        panel.transform.position = finalPos_panel;
        btnBack.transform.position = finalPos_btnBack;

        // Everything starts inactive with isShown false, so the first Show runs the slide-in.
        panel.gameObject.SetActive(false);
        btnBack.gameObject.SetActive(false);
        blackScreen.gameObject.SetActive(false);

        isShown = false;
	}

    /// <summary>
    /// base.Show runs on every call, but the slide only starts when the panel is hidden, so
    /// repeated clicks do not restart it. A hide slide still running is stopped.
    /// </summary>
    public override void Show()
    {
        base.Show();
        if (!isShown)
        {
            // This also stops a pending FadeOut, so its base.Hide cannot close the panel that has
            // just reopened.
            StopAllCoroutines();
            panel.gameObject.SetActive(true);
            btnBack.gameObject.SetActive(true);
            blackScreen.gameObject.SetActive(true);

            // The back button bounces in and the panel eases in, both over 0.5 seconds.
            StartCoroutine(MoveTo(btnBack.transform, initialPos_btnBack, 0.5f, Ease.EaseType.BounceEaseOut));
            StartCoroutine(MoveTo(panel.transform, initialPos_panel, 0.5f, Ease.EaseType.SineEaseOut));

            isShown = true;
        }
    }

    public override void Hide()
    {
        if (isShown)
        {
            // The three coroutines run in parallel; base.Hide is called only by FadeOut after
            // timeToFadeOut.
            StartCoroutine(MoveTo(btnBack.transform, finalPos_btnBack, timeToFadeOut, Ease.EaseType.SineEaseOut));
            StartCoroutine(MoveTo(panel.transform, finalPos_panel, timeToFadeOut, Ease.EaseType.SineEaseOut));
            StartCoroutine(FadeOut(blackScreen,timeToFadeOut));
            isShown = false;
        }
    }

    /// <summary>
    /// Counts tk2dUITime.deltaTime like MoveTo does, so the overlay turns off and base.Hide runs as
    /// the slide finishes.
    /// </summary>
    private IEnumerator FadeOut(Transform blackScreen,float v)
    {
        float waited = 0;
        while (waited < v)
        {
            waited += tk2dUITime.deltaTime;
            yield return null;
        }
        blackScreen.gameObject.SetActive(false);
        base.Hide();
    }

    /// <summary>
    /// The start point is the position at call time, so a reversed slide continues from wherever
    /// the object is. Vector3.Lerp clamps the eased ratio to 0..1, and the loop ends in the frame
    /// where timePassed reaches time.
    /// </summary>
    private IEnumerator MoveTo(Transform t, Vector3 finalPos,float time, Ease.EaseType easeType=Ease.EaseType.SineEaseOut)
    {
        
        float timePassed =0;
        Vector3 initial_pos = t.position;
        while(timePassed<time)
        {
            timePassed+=tk2dUITime.deltaTime;
            t.position = Vector3.Lerp(initial_pos,finalPos,Ease.GetValue(easeType,timePassed/time));
            // Yields once per frame and counts the tk2d UI clock, so the move goes on while
            // timeScale is 0.
            yield return new WaitForEndOfFrame();
        }
    }
}
