/*
 * Builds the horizontal stage list on Start. It sizes the scroll area's collider to the screen,
 * makes one StageView per StagesModel stage and lays the cards out left to right. When a card's
 * play button is clicked, it stores that index in DataManager and loads the CarsSelection scene.
 * It also maps map types to preview sprite names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StagesView : Manager<StagesView>
{
    public GameObject stageViewPrefab;
    public List<MapTypeToSpriteString> mapTypeToSpriteStrings; 
    
    public tk2dUIScrollableArea scrollArea;
    public Transform container;
    public float padding = 100f;

    /// <summary>
    /// Appending to string.Empty turns a null spriteString into an empty string.
    /// </summary>
    public string GetSpriteString(MapType mapType)
    {
        string s = string.Empty;
        s += mapTypeToSpriteStrings.Find(p => p.mapType == mapType).spriteString;
        return s;
    }

    // Use this for initialization
    void Start()
    {
        var bc = scrollArea.GetComponent<BoxCollider2D>();

        if (bc != null)
        {
            var rect = Utils.ScreenToWorldRect;
            // The collider spans the full screen width and 70% of its height, in world units.
            bc.size = new Vector2(rect.width, rect.height * 0.70f);
        }

        float xpos = 0f;
        float nextOffset = 0f;

        for (int i = 0; i < Manager<StagesModel>.Instance.Stages.Count; i++)
        {
            Stage stage = Manager<StagesModel>.Instance.Stages[i];

            // For example, with XPLevel 3, every stage requiring level 4 or lower is unlocked here
            // and recorded in progress.
            if (stage.levelToUnlock <=  ManagerPersistent<DataManager>.Instance.XPLevel + 1)
            {
                stage.IsLocked = false;
                ManagerPersistent<DataManager>.Instance.Progress.UnlockMap = stage.mapType;
            }

            
            
            var stageGO = Instantiate<GameObject>(stageViewPrefab);
            var stageView = stageGO.GetComponent<StageView>();
            stageGO.transform.parent = container;
            stageGO.transform.localPosition = new Vector3(xpos, 0f, 0f);
            stageView.Id = i;
            // Each card sits at xpos, which then advances by the card's width plus padding. With
            // widths of 300 and padding 100, cards land at 0, 400 and 800.
            nextOffset = stageView.GetWidth();
            xpos += nextOffset + padding;
            stageView.SetData(stage);
            stageView.evtBtnPlayClicked += StageClicked;
        }
        
        // Content length is the next free xpos plus half the last card's width.
        scrollArea.ContentLength = xpos + (nextOffset/2f);
        scrollArea.VisibleAreaLength = Utils.ScreenToWorldRect.width;
    }

    private void StageClicked(int i)
    {
        ManagerPersistent<DataManager>.Instance.CurrentLocationIndex = i;
        SceneManager.LoadScene("CarsSelection");

    }

    private void DoStuff()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
