using UnityEngine;

/// <summary>The scene table: each scene's name and the builder that makes its objects.</summary>
public static class GameScenes
{
    public static void Register()
    {
        Engine.Scenes["Loading"] = LoadingScene.Build;
        Engine.Scenes["ChooseStage"] = ChooseStageScene.Build;
        Engine.Scenes["CarsSelection"] = CarsSelectionScene.Build;
        Engine.Scenes["GamePlay"] = GamePlayScene.Build;
        Engine.Scenes["EndRace"] = EndRaceScene.Build;
    }
}
