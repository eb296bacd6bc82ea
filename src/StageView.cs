/*
 * Card for one stage in the stage list. SetData shows either a locked layout (gem cost, level
 * requirement, unlock button) or an unlocked one (title, description, play button). Unlock spends
 * gems and redraws the card. Play raises evtBtnPlayClicked with this card's Id, which StagesView
 * sets to the stage's list index.
 */
using System;
using UnityEngine;

public class StageView : MonoBehaviour
{
    [Header("Locked")] 
    public tk2dTextMesh noOfGems;
    public tk2dTextMesh noOfLevels;
    public tk2dUIItem btnUnlock;
    public tk2dTextMesh descriptionToUnlock;
    public tk2dSprite previewUnlock;
    public tk2dTextMesh coinsBonus;

    [Header("Unlocked")] 
    public tk2dTextMesh title;
    public tk2dTextMesh description;
    public tk2dUIItem btnPlay;
    public tk2dSprite preview;
    
    /// <summary>
    /// Carries only the Id, so listeners map the click back to a stage by index.
    /// </summary>
    public event Action<int> evtBtnPlayClicked;

    private Stage _stage;
    private int _id;
    
    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }

    /// <summary>
    /// Handlers are added on every enable and removed on every disable.
    /// </summary>
    void OnEnable()
    {
        if(btnPlay != null)
          btnPlay.OnClick += BtnPlayClicked;
        
        if(btnUnlock != null)
         btnUnlock.OnClick += Unlock;
    }

    void OnDisable()
    {
        if(btnPlay != null)
          btnPlay.OnClick -= BtnPlayClicked;

        if(btnUnlock != null)
         btnUnlock.OnClick -= Unlock;
    }

    /// <summary>
    /// Reads _stage, so SetData must have run before the button is usable.
    /// </summary>
    private void Unlock()
    {
        // For example, a cost of 30 with 40 gems unlocks the stage and then removes 30 gems; with
        // 20 gems the not-enough-gems panel opens instead.
        if (ManagerPersistent<GemsManager>.Instance.Gems >= _stage.gemsToUnlock)
        {
            _stage.IsLocked = false;
            // Records the unlocked map type in saved progress. The SetData call below then
            // switches the card to its unlocked layout.
            ManagerPersistent<DataManager>.Instance.Progress.UnlockMap = _stage.mapType;
            ManagerPersistent<GemsManager>.Instance.RemoveGems(_stage.gemsToUnlock);
            SetData(_stage);
        }
        else
        {
            Debug.Log("xxxxxxxxxxxxxxxxxxx");
            ManagerPersistent<GemsManager>.Instance.ShowNotEnoughPanel();
        }
    }

    private void BtnPlayClicked()
    {
        if (evtBtnPlayClicked != null)
        {
            evtBtnPlayClicked(Id);
        }
    }

    // Use this for initialization
    void Start()
    {
    }
    
    public void SetData(Stage stage)
    {
        _stage = stage;
        
        previewUnlock.gameObject.SetActive(stage.IsLocked);
        descriptionToUnlock.gameObject.SetActive(stage.IsLocked);
        btnUnlock.gameObject.SetActive(stage.IsLocked);
        
        btnPlay.gameObject.SetActive(!stage.IsLocked);
        preview.gameObject.SetActive(!stage.IsLocked);

        // coinsBonus is optional. "#replace" is substituted into the existing text, so once it has
        // been replaced a later SetData call finds no token and keeps the first value.
        if (coinsBonus != null)
        {
            coinsBonus.gameObject.SetActive(!stage.IsLocked);

            coinsBonus.text = coinsBonus.text.Replace("#replace", ManagerPersistent<DataManager>.Instance.locations
                .Find(y =>  y.mapType == _stage.mapType)
                .coinsFactor.ToString());
        }
        
        
        // Locked cards hide the real title. The unlock description is a template whose
        // #replaceGems and #replaceLevel tokens become the gem cost and the level, e.g. "Need
        // #replaceGems gems" becomes "Need 30 gems".
        if (stage.IsLocked)
        {
            title.text = "???";
            description.text = string.Empty;
            
            noOfGems.text = stage.gemsToUnlock.ToString();
            descriptionToUnlock.text = stage.descriptionToUnlock;
            noOfLevels.text = stage.levelToUnlock.ToString();
            
            
            descriptionToUnlock.text = descriptionToUnlock.text.Replace("#replaceGems", stage.gemsToUnlock.ToString());
            descriptionToUnlock.text = descriptionToUnlock.text.Replace("#replaceLevel", stage.levelToUnlock.ToString());
        }
        else
        {
            title.text = stage.title;
            description.text = stage.description;
        }

        // Both previews get the same sprite name from StagesView for this map type; SetData keeps
        // just one of them active.
        preview.SetSprite(Manager<StagesView>.Instance.GetSpriteString(stage.mapType));
        previewUnlock.SetSprite(Manager<StagesView>.Instance.GetSpriteString(stage.mapType));

    }

    /// <summary>
    /// Width is the BoxCollider2D's x size, or 0 without a collider; StagesView uses it to space
    /// the cards.
    /// </summary>
    public float GetWidth()
    {
        var bc = GetComponent<BoxCollider2D>();

        return (bc != null) ? bc.size.x : 0;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
