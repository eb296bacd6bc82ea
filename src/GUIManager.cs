/*
 * Scene GUI hub. It opens the not-enough-coins, not-enough-gems and info panels on request, and
 * shows or hides the HUD object whenever MapManager raises evtShowHUD. It subscribes to that event
 * on enable and unsubscribes on disable.
 */
using UnityEngine;

public class GUIManager : Manager< GUIManager>
{
    [Header("HUD")]
    public GameObject HUD;
    [Header("Panels")]
    public NotEnoughCoinsPanel notEnoughCoinsPanel;
    public NotEnoughGemsPanel notEnoughGemsPanel;
    public InfoPanel infoPanel;
    [Header("Cameras")]
    public Camera effectsCamera;

    /// <summary>
    /// Write-only: setting it activates or deactivates the HUD GameObject.
    /// </summary>
    public bool ShowHUD
    {
        set { HUD.SetActive(value); }
    }
    
    public void ShowNotEnoughGems()
    {
        notEnoughGemsPanel.Show();
    }

    public void ShowInfoPanel(string s)
    {
        infoPanel.Show(s);
    }

    public void ShowNotEnoughCoins()
    {
        notEnoughCoinsPanel.Show();
    }

    void OnEnable()
    {
        Manager<MapManager>.Instance.evtShowHUD += HandleShowHUDEvent;
    }

    void OnDisable()
    {
        Manager<MapManager>.Instance.evtShowHUD -= HandleShowHUDEvent;
    }

    private void HandleShowHUDEvent(bool obj)
    {
        ShowHUD = obj;
    }
}
