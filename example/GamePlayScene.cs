using UnityEngine;

public static class GamePlayScene
{
    public static void Build()
    {
        Ui.Cameras();
        Ui.GameManager();
    }
}
