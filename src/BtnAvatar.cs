/*
 * Shows the Facebook profile picture on a quad, with a placeholder sprite until a picture is
 * available. The picture comes either from the manager's cached texture at Start or later through
 * its loaded event.
 */
using UnityEngine;

public class BtnAvatar : MonoBehaviour {
    public MeshRenderer quad;
    public GameObject dummySprite;
    
    Texture2D texture;

	void OnEnable()
    {
        ManagerPersistent<FacebookManager>.Instance.evtProfilePictureLoaded+=ProfilePictureLoaded;
    }
    void OnDisable()
    {
        if (ManagerPersistent<FacebookManager>.Instance != null)
        {
            ManagerPersistent<FacebookManager>.Instance.evtProfilePictureLoaded -= ProfilePictureLoaded;
        }
    }

    private void ProfilePictureLoaded(Texture2D obj)
    {
        texture = obj;
        dummySprite.SetActive(false);
        quad.gameObject.SetActive(true);
        quad.material.SetTexture("_MainTex",texture);
    }

    void OnClick()
    {
        ManagerPersistent<FacebookManager>.Instance.LogIn();
    }

    void Start()
    {
        dummySprite.SetActive(true);
        quad.gameObject.SetActive(false);
        // A picture loaded before this object started will not raise the event again, so the
        // cached texture is applied directly.
        if (ManagerPersistent<FacebookManager>.Instance.Texture != null)
        {
            ProfilePictureLoaded(ManagerPersistent<FacebookManager>.Instance.Texture);
        }
    }
}
