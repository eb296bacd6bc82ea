using UnityEngine;

/// <summary>The cars' selection-screen prefabs, set on DataManager.carPrefabs[i].prefab, and the carousel's own prefabs.</summary>
public static class CarsSelectionAssets
{
    public static CarGUIContainer Container;
    public static GameObject Mask;

    public static void Fill(DataManager dm)
    {
        foreach (CarPrefab cp in dm.carPrefabs)
        {
            // The collider's width extends the carousel's content past the last car.
            GameObject car = Ui.Prefab("Car" + cp.type);
            car.AddComponent<BoxCollider2D>().size = new Vector2(2.8f, 1.4f);
            Ui.Sprite("Body", car).scale = new Vector3(2.6f, 1.2f, 1);
            Ui.Go("Exhaust", car, -1.3f, -0.4f).AddComponent<ParticleSystem>().Play();
            cp.prefab = car;
        }
        // A car's buy button with its price under it.
        Container = Ui.Prefab("CarGUIContainer").AddComponent<CarGUIContainer>();
        Container.btnBuy = Ui.Button("BtnBuyCar", Container.gameObject, 0, -1.1f);
        Container.price = Ui.Text("TxtCarPrice", Container.btnBuy.gameObject);
        Mask = Ui.Prefab("LevelMark");
        Mask.AddComponent<tk2dUIMask>();
    }
}
