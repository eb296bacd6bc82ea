using UnityEngine;

public static class EndRaceScene
{
    public static void Build()
    {
        Ui.Cameras();
        Ui.GameManager();
    }
}
