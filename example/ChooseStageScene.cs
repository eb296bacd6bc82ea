using UnityEngine;

public static class ChooseStageScene
{
    public static void Build()
    {
        Ui.Cameras();
        Ui.GameManager();
    }
}
