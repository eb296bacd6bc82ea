// Stand-in for the Facebook plug-in (SPFacebook): the signed-in user's profile; no picture is ever loaded.
using System;
using UnityEngine;

public enum FB_ProfileImageSize { square }

public class FB_UserInfo
{
    public event Action<FB_UserInfo> OnProfileImageLoaded;

    public string Email { get; private set; }
    public string FirstName { get; private set; }
    public string LastName { get; private set; }
    public string Location { get; private set; }
    public DateTime Birthday { get; private set; }
    public string Gender { get; private set; }

    // There is no network here, so no picture arrives and OnProfileImageLoaded is never raised.
    public void LoadProfileImage(FB_ProfileImageSize size)
    {
    }

    public Texture2D GetProfileImage(FB_ProfileImageSize size)
    {
        return null;
    }
}
