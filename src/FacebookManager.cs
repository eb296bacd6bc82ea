/*
 * Connects the game to Facebook through SPFacebook. Start registers callbacks and initialises the
 * SDK, and both init and a successful auth lead to loading user data. The first successful user
 * data load requests the profile picture, posts the user's details to a web endpoint and awards
 * the one-time login gems. The picture is kept in Texture and announced through
 * evtProfilePictureLoaded, while focus changes reported by the SDK pause or resume game time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FacebookManager : ManagerPersistent<FacebookManager>
    {
    bool isAuth = false;
    bool isInfoLoaded;

    public event Action<Texture2D> evtProfilePictureLoaded;

    Texture2D texture;

    public Texture2D Texture
    {
        get
        {
            return texture;
        }
        set
        {
            texture = value;
        }
    }

    public bool IsLoggedIn
    {
        get
        {
            return SPFacebook.Instance.IsLoggedIn;
        }
    }

    /// <summary>
    /// If already logged in, this only reloads user data; otherwise it starts the login flow, whose
    /// result arrives in OnAuth.
    /// </summary>
    public void LogIn()
    {
        if (SPFacebook.Instance.IsLoggedIn)
            SPFacebook.Instance.LoadUserData();
        else
            SPFacebook.Instance.Login();
    }

    /// <summary>
    /// Does nothing before the SDK finishes init. When not logged in, it starts login instead of
    /// sharing, so the player must share again afterwards.
    /// </summary>
    public void ShareScore()
    {
        if (SPFacebook.Instance.IsInited)
        {
            if (SPFacebook.Instance.IsLoggedIn)
            {
                SPFacebook.Instance.FeedShare(string.Empty, "https://play.google.com/store/apps/details?id=com.example.adrenalineRacing", "Adrenaline Racing",
                    "New Score! Just made " + ManagerPersistent<DataManager>.Instance.Progress.lastDistance + "m! Check this game out!", "Push the pedal to the metal in this awesome street racing game!",
                    "http://gamesdb.example/adrenalineracing/ShareImage.png", string.Empty, string.Empty, string.Empty);
            }
            else
            {
                LogIn();
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Handlers are attached before Init so the init callback cannot be missed.
        SPFacebook.OnInitCompleteAction += OnInit;
        SPFacebook.OnFocusChangedAction += OnFocusChanged;
        SPFacebook.OnUserDataRequestCompleteAction += OnUserDataLoaded;
        SPFacebook.OnAuthCompleteAction += OnAuth;
        SPFacebook.Instance.Init();
    }

    void OnInit()
    {
        if (SPFacebook.Instance.IsLoggedIn)
        {
            SPFacebook.Instance.LoadUserData();
        }
    }

    void OnAuth(FB_Result result)
    {

        if (SPFacebook.Instance.IsLoggedIn)
        {
            isAuth = true;
            SPFacebook.Instance.LoadUserData();
        }
        else
        {
            isAuth = false;
        }
    }

    /// <summary>
    /// Game time stops with timeScale 0 while the app has lost focus and resumes at 1 when focus
    /// returns.
    /// </summary>
    void OnFocusChanged(bool focus)
    {
        

        if (!focus)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    void OnUserDataLoaded(FB_Result result)
    {

        // The handler removes itself, so only the first completed user data request is handled
        // here; later LoadUserData calls reach no handler in this class.
        SPFacebook.OnUserDataRequestCompleteAction -= OnUserDataLoaded;

        if (result.Error == null)
        {
            isInfoLoaded = true;

            SPFacebook.Instance.userInfo.LoadProfileImage(FB_ProfileImageSize.square);
            // The image handler is added right after the load request. It keeps the picture and
            // raises the event only when a picture was returned.
            SPFacebook.Instance.userInfo.OnProfileImageLoaded += OnProfileImageLoaded;

            SendDataToServer();
         
            // The persisted facebookCoinsAwarded flag makes the login reward one-time across
            // sessions; the flag is saved right after the gems are added.
            if (!ManagerPersistent<DataManager>.Instance.Progress.facebookCoinsAwarded) {
                ManagerPersistent<GemsManager>.Instance.AddGems(ManagerPersistent<DataManager>.Instance.facebookNoOfGems);
                ManagerPersistent<DataManager>.Instance.Progress.facebookCoinsAwarded = true;
                ManagerPersistent<DataManager>.Instance.ExportProgress();
            }

        }
        else
        {
            isInfoLoaded = false;
        }
    }

    void OnProfileImageLoaded(FB_UserInfo obj)
    {
        Texture = obj.GetProfileImage(FB_ProfileImageSize.square);

        if (Texture != null && evtProfilePictureLoaded != null) {
                evtProfilePictureLoaded(Texture);
        }
    }

    void SendDataToServer()
    {
        StartCoroutine(SaveData());
    }

    /// <summary>
    /// Coroutine that posts the bundle identifier and the user's email, name, location, birthday
    /// and gender as form fields. It waits for the request, then logs the outcome, and on failure
    /// also shows a native dialog with the error text.
    /// </summary>
    IEnumerator SaveData()
    {
        WWWForm form = new WWWForm();
        form.AddField("game", "" + Application.bundleIdentifier);
        form.AddField("email", SPFacebook.Instance.userInfo.Email);
        form.AddField("firstname", SPFacebook.Instance.userInfo.FirstName);
        form.AddField("lastname", SPFacebook.Instance.userInfo.LastName);
        form.AddField("location", SPFacebook.Instance.userInfo.Location);
        form.AddField("birthday", SPFacebook.Instance.userInfo.Birthday.ToShortDateString());
        form.AddField("gender", SPFacebook.Instance.userInfo.Gender.ToString());

        WWW www = new WWW("https://gamesdb.example/adrenalineracing/savefbdata.php", form);
        yield return www;

        if (www.error != null)
        {
            Debug.Log("Error uploading: " + www.error);
            AndroidMessage.Create("error", www.error);
        }
        else
        {
            Debug.Log("Finished uploading data");
        }
    }
}
