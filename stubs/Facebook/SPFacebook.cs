// Stand-in for the Facebook plug-in (SPFacebook): it initialises, but sign-in and user data are not
// available, so nobody is ever logged in; a share is only logged.
using System;
using UnityEngine;

public class FB_Result
{
    public FB_Result(string error)
    {
        Error = error;
    }

    public string Error { get; }
}

public class SPFacebook
{
    const string NotAvailable = "Facebook sign-in is not available";

    public static event Action OnInitCompleteAction;
    public static event Action<bool> OnFocusChangedAction;
    public static event Action<FB_Result> OnAuthCompleteAction;
    public static event Action<FB_Result> OnUserDataRequestCompleteAction;

    public static SPFacebook Instance { get; private set; } = new SPFacebook();

    public bool IsInited { get; private set; }
    public bool IsLoggedIn => false;

    // Filled only by a successful user-data request, which never happens here.
    public FB_UserInfo userInfo { get; private set; }

    public static void Reset()
    {
        Instance = new SPFacebook();
        OnInitCompleteAction = null;
        OnFocusChangedAction = null;
        OnAuthCompleteAction = null;
        OnUserDataRequestCompleteAction = null;
    }

    public void Init()
    {
        IsInited = true;
        OnInitCompleteAction?.Invoke();
    }

    public void Login()
    {
        OnAuthCompleteAction?.Invoke(new FB_Result(NotAvailable));
    }

    public void LoadUserData()
    {
        OnUserDataRequestCompleteAction?.Invoke(new FB_Result(NotAvailable));
    }

    public void FeedShare(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string actionName, string actionLink, string reference)
    {
        Debug.Log("Facebook: would share \"" + linkName + "\" (" + link + "): " + linkCaption + " " + linkDescription + " " + picture);
    }
}
