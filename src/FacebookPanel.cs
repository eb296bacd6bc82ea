/*
 * Panel for the Facebook reward and sign-in. btnShow opens it, and each time the login state
 * decides whether the signed-in part or the sign-in part is visible. Cancel and OK hide it. At
 * Start it hides itself and fills the "#replace" placeholders in its texts.
 */
using UnityEngine;

public class FacebookPanel : Panel {
    public tk2dUIItem btnCancel;

    //facebook

    public tk2dUIItem btnSignIn;
    public tk2dUIItem btnShow;
    public tk2dUIItem btnOK;

    public tk2dTextMesh coinsValue;
    public tk2dTextMesh text;

    public GameObject facebookPart;
    public GameObject facebookLoggedIn;

    void OnEnable()
    {
        btnShow.OnClick += ShowPanel;
        btnSignIn.OnClick += SignIn;
        btnCancel.OnClick += Hide;
        btnOK.OnClick += Hide;
    }

    void ShowPanel()
    {
        facebookLoggedIn.SetActive(ManagerPersistent<FacebookManager>.Instance.IsLoggedIn);
        facebookPart.SetActive(!ManagerPersistent<FacebookManager>.Instance.IsLoggedIn);
        Show();
    }

    void SignIn()
    {
        // Only the panel object is turned off before the login call; Hide is not called here.
        panel.SetActive(false);
        ManagerPersistent<FacebookManager>.Instance.LogIn();
    }

    void OnDisable()
    {
        btnShow.OnClick -= ShowPanel;
        btnSignIn.OnClick -= SignIn;
        btnCancel.OnClick -= Hide;
        btnOK.OnClick -= Hide;
    }

    void Start()
    {
        Hide();
        // The gems count goes into text and the XP level into coinsValue. Each placeholder is
        // replaced once, since Start runs only once.
        text.text = text.text.Replace("#replace", ManagerPersistent<DataManager>.Instance.facebookNoOfGems.ToString());
        coinsValue.text = coinsValue.text.Replace("#replace", ManagerPersistent<DataManager>.Instance.XPLevel.ToString());

        // Sets the initial visibility of the two parts. ShowPanel repeats this on every open
        // because the login state may have changed.
        facebookLoggedIn.SetActive(ManagerPersistent<FacebookManager>.Instance.IsLoggedIn);
        facebookPart.SetActive(!ManagerPersistent<FacebookManager>.Instance.IsLoggedIn);
    }
}
