/*
 * Builds the stage-picker scene. It adds the shared cameras, game manager and top bar, then a
 * StagesModel with three stages, a scrolling StagesView and its card prefab, and the settings and
 * link buttons along the bottom. A Facebook panel with an avatar button, the tips, a tutorial
 * panel and the shared shop and warning panels follow. The Button helper creates a button and adds
 * the given behaviour component to it, and Toggle builds on Button by adding a ToggleBtn with an
 * overlay. Escape is handled by ExitOnEsc here rather than by a scene change.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ChooseStageScene
{
    public static void Build()
    {
        Ui.Cameras();
        Ui.GameManager();
        GameObject ui = Ui.Go("UI");
        SharedUi.TopBar(ui);
        Stages(ui);
        Ui.Go("ExitOnEsc").AddComponent<ExitOnEsc>();
        // settings and links
        Toggle<BtnMusic>(ui, "BtnMusic", -2.4f, -3.4f, "MusicOff", "off");
        Toggle<BtnSound>(ui, "BtnSound", -1.6f, -3.4f, "SoundOff", "off");
        Toggle<BtnTutorial>(ui, "BtnTutorial", -0.8f, -3.4f, "TutorialOn", "on");
        Button<BtnInfo>(ui, "BtnInfo", 0f, -3.4f);
        Button<BtnMoreGames>(ui, "BtnMoreGames", 0.8f, -3.4f);
        Button<BtnRankings>(ui, "BtnRankings", 1.6f, -3.4f);
        Button<BtnAchievements>(ui, "BtnAchievements", 2.4f, -3.4f);
        // FreeCoinsLinker goes onto the same object as BtnFreeCoins.
        Button<BtnFreeCoins>(ui, "BtnFreeCoins", -2.2f, 3.6f).gameObject.AddComponent<FreeCoinsLinker>();
        Facebook(ui);
        // tips and tutorial
        TipsBar tips = Ui.Go("TipsBar", ui, 0, -4.4f).AddComponent<TipsBar>();
        tips.tips = Ui.Text("TxtTip", tips.gameObject);
        Tutorial tutorial = Ui.Go("Tutorial", ui).AddComponent<Tutorial>();
        tutorial.panel = Ui.Go("TutorialPanel", tutorial.gameObject);
        tutorial.content = Ui.Text("TxtTutorial", tutorial.panel);
        tutorial.okButton = Ui.Button("BtnTutorialOK", tutorial.panel, 0, -1);
        SharedUi.Shops(ui);
        SharedUi.NotEnoughPanels(ui);
        SharedUi.AdsNotAvailablePanel(ui);
    }

    // the model, the scroll area and the card prefab
    static void Stages(GameObject ui)
    {
        // Each stage lists the gems that unlock it and the level that unlocks it, and Desert asks
        // for 0 of both.
        Ui.Go("StagesModel").AddComponent<StagesModel>().Stages = new List<Stage>
        {
            NewStage(MapType.Desert, "Desert", "Hot sand and long straights", 0, 0),
            NewStage(MapType.City, "City", "Busy streets at night", 20, 2),
            NewStage(MapType.Snow, "Snow", "Icy roads through the mountains", 50, 10)
        };
        tk2dUIScrollableArea area = Ui.Go("StagesArea", ui, 0, 0.3f).AddComponent<tk2dUIScrollableArea>();
        area.gameObject.AddComponent<BoxCollider2D>();
        area.contentContainer = Ui.Go("StagesContent", area.gameObject);
        StagesView view = Ui.Go("StagesView").AddComponent<StagesView>();
        view.scrollArea = area;
        view.container = area.contentContainer.transform;
        view.padding = 0.5f;
        view.mapTypeToSpriteStrings = new List<MapTypeToSpriteString>();
        // There is one sprite entry per MapType value, named from the enum, so Desert maps to
        // "stage_Desert", and a new enum value gets an entry here with no further change.
        foreach (MapType t in System.Enum.GetValues(typeof(MapType)))
            view.mapTypeToSpriteStrings.Add(new MapTypeToSpriteString { mapType = t, spriteString = "stage_" + t });
        // The card is built as a prefab and handed to the view as stageViewPrefab at the end, and
        // its 4.5 × 6 collider is the card's touch area.
        GameObject card = Ui.Prefab("StageCard");
        card.AddComponent<BoxCollider2D>().size = new Vector2(4.5f, 6f);
        StageView v = card.AddComponent<StageView>();
        // The locked and unlocked previews share one position, as do the two descriptions and the
        // play and unlock buttons, so each pair occupies the same place on the card.
        v.preview = Ui.Sprite("StagePreview", card, 0, 1.5f);
        v.previewUnlock = Ui.Sprite("StagePreviewLocked", card, 0, 1.5f);
        v.noOfLevels = Ui.Text("TxtLevelToUnlock", v.previewUnlock.gameObject);
        v.title = Ui.Text("TxtStageTitle", card, "", 0, -0.4f);
        v.description = Ui.Text("TxtStageDescription", card, "", 0, -0.9f);
        v.descriptionToUnlock = Ui.Text("TxtUnlockInfo", card, "", 0, -0.9f);
        // The #replace marker stays in the text as written.
        v.coinsBonus = Ui.Text("TxtCoinsBonus", card, "Coins x#replace", 0, -1.5f);
        v.btnPlay = Ui.Button("BtnPlay", card, 0, -2.4f);
        v.btnUnlock = Ui.Button("BtnUnlock", card, 0, -2.4f);
        v.noOfGems = Ui.Text("TxtGemsToUnlock", v.btnUnlock.gameObject);
        view.stageViewPrefab = card;
    }

    static Stage NewStage(MapType type, string title, string description, int gems, int level)
    {
        // The unlock text carries the two markers #replaceGems and #replaceLevel instead of fixed
        // numbers, so one template serves all three stages.
        return new Stage { mapType = type, title = title, description = description, gemsToUnlock = gems, levelToUnlock = level,
            descriptionToUnlock = "Unlock for #replaceGems gems or reach level #replaceLevel" };
    }

    // the Facebook panel, its show button and the avatar
    static void Facebook(GameObject ui)
    {
        FacebookPanel fb = Ui.Go("FacebookPanel", ui).AddComponent<FacebookPanel>();
        // The show button is parented to the UI root and placed in the top row at y 3.6, rather
        // than under the panel object.
        fb.btnShow = Ui.Button("BtnFacebook", ui, 2.2f, 3.6f);
        fb.panel = Ui.Go("FacebookWindow", fb.gameObject);
        fb.btnCancel = Ui.Button("BtnFacebookCancel", fb.panel, 2f, 2f);
        // The signed-out group and the signed-in group are both children of the window, with their
        // texts at y 1 and their buttons at y -1.
        fb.facebookPart = Ui.Go("FacebookSignIn", fb.panel);
        fb.text = Ui.Text("TxtFacebookOffer", fb.facebookPart, "Sign in with Facebook and get #replace gems", 0, 1);
        fb.btnSignIn = Ui.Button("BtnFacebookSignIn", fb.facebookPart, 0, -1);
        fb.facebookLoggedIn = Ui.Go("FacebookLoggedIn", fb.panel);
        fb.coinsValue = Ui.Text("TxtFacebookLevel", fb.facebookLoggedIn, "Your level: #replace", 0, 1);
        fb.btnOK = Ui.Button("BtnFacebookOK", fb.facebookLoggedIn, 0, -1);
        BtnAvatar avatar = Button<BtnAvatar>(ui, "BtnAvatar", 1.4f, 3.6f);
        avatar.dummySprite = Ui.Sprite("AvatarDummy", avatar.gameObject).gameObject;
        // Ui.Button supplies this tk2dUIItem, and pointing its message target and method name at
        // the avatar makes a click call the avatar's OnClick.
        tk2dUIItem avatarItem = avatar.GetComponent<tk2dUIItem>();
        avatarItem.sendMessageTarget = avatar.gameObject;
        avatarItem.SendMessageOnClickMethodName = "OnClick";
        avatar.quad = Ui.Go("AvatarQuad", avatar.gameObject).AddComponent<MeshRenderer>();
    }

    static T Button<T>(GameObject parent, string name, float x, float y) where T : Component
    {
        // Creates the button through Ui.Button and returns the T added to that button's object, so
        // callers can add more components to the same object.
        return Ui.Button(name, parent, x, y).gameObject.AddComponent<T>();
    }

    // a settings button whose layer (with a readable label) shows its state
    static void Toggle<T>(GameObject parent, string name, float x, float y, string layer, string label) where T : Component
    {
        // ToggleBtn sits beside T on the same button, and its offLayer is a sprite child named by
        // layer, carrying a text mesh with the label, such as "off".
        ToggleBtn toggle = Button<T>(parent, name, x, y).gameObject.AddComponent<ToggleBtn>();
        toggle.offLayer = Ui.Sprite(layer, toggle.gameObject);
        toggle.offLayer.gameObject.AddComponent<tk2dTextMesh>().text = label;
    }
}
