/*
 * Builds the race prefabs in code and hands them to DataManager. It creates a player top-view car
 * for each car prefab, three traffic models, the coin, bolt, shield, magnet and gem pickups, and a
 * ground tile and roadside items for each location. The effects that GamePlayScene needs directly
 * go into the static fields, so Fill must run before the GamePlay scene is built. Every car and
 * pickup starts from Body's physics object, with Sprite, Wheels and Fx adding the visual parts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The race's prefabs and map data, set on DataManager in the Loading scene, and the GamePlay scene's own prefabs.</summary>
public static class RaceAssets
{
    public static GameObject CoinMagnet, CrashCloud, CrashEffect, SpeedUpEffect, Skid, SkidsContainer, Checkpoint;

    public static void Fill(DataManager dm)
    {
        foreach (CarPrefab cp in dm.carPrefabs)
        {
            // Player cars are 0.9 × 1.8 on the PlayerCar layer; their strife particles start
            // active, and their speed-up and shield particles start inactive.
            GameObject g = Body("TopView" + cp.type, "PlayerCar", 0.9f, 1.8f);
            CarPlayerSimulator car = g.AddComponent<CarPlayerSimulator>();
            car.wheels = Wheels(g, 1.8f);
            car.strifeParticles = Fx(g, "StrifeParticles");
            car.speedUpParticles = Fx(g, "SpeedUpParticles", false);
            car.shieldParticles = Fx(g, "ShieldParticles", false);
            cp.topViewPrefab = g;
        }
        string[] models = { "Sedan", "Pickup", "Bus" };
        float[] lengths = { 1.8f, 2.1f, 2.8f };
        for (int i = 0; i < models.Length; i++)
        {
            // The traffic lengths grow from 1.8 to 2.8 at a shared width of 0.95, and each prefab
            // is tagged with its index cast to CarType, from 0 to 2.
            GameObject g = Body("Traffic" + models[i], "Traffic", 0.95f, lengths[i]);
            CarTrafficSimulator car = g.AddComponent<CarTrafficSimulator>();
            car.wheels = Wheels(g, lengths[i]);
            car.smoke = Fx(g, "Smoke");
            car.sparks = Fx(g, "Sparks");
            dm.normalCars.Add(new CarPrefab { type = (CarType)i, topViewPrefab = g });
        }
        // Only the coin uses the Coins layer, and the other pickups share Collectibles.
        dm.coinPrefabs.Add(Pickup<CoinHandler>("Coin", "Coins"));
        dm.speedUpPrefabs.Add(Pickup<SpeedUpHandler>("Bolt", "Collectibles"));
        dm.powerUpPrefabs.Add(Pickup<ShieldHandler>("ShieldPickup", "Collectibles"));
        dm.powerUpPrefabs.Add(Pickup<MagnetHandler>("MagnetPickup", "Collectibles"));
        dm.gemPrefab = Pickup<GemHandler>("Gem", "Collectibles");
        // Per location: a 4-unit ground tile and two kinds of roadside items, placed past the road's edge (5 lanes of 1.2).
        string[][] items = { new[] { "Cactus", "Rock" }, new[] { "StreetLamp", "Hydrant" }, new[] { "Pine", "Snowman" } };
        foreach (Location loc in dm.locations)
        {
            loc.mapData.tilePrefab = Sprite(Ui.Prefab("Tile" + loc.mapType), "Tile" + loc.mapType, 4, 4).gameObject;
            // The row is chosen by the location's MapType as an int, so each location's type must
            // be 0, 1 or 2 to index items.
            foreach (string n in items[(int)loc.mapType])
            {
                RoadItem item = Sprite(Ui.Prefab(n), n, 1, 1).gameObject.AddComponent<RoadItem>();
                // The range from 3.8 to 6 lies beyond 3, which is half the width of five 1.2
                // lanes.
                item.min = 3.8f;
                item.max = 6f;
                loc.mapData.roadItemsPrefabs.Add(item.gameObject);
            }
        }
        CollectibleAttractor magnet = Ui.Prefab("CoinMagnet").AddComponent<CollectibleAttractor>();
        magnet.particles = Fx(magnet.gameObject, "MagnetParticles");
        magnet.time = 6;
        CoinMagnet = magnet.gameObject;
        CrashCloud = Ui.Prefab("CrashCloud");
        CrashEffect = Ui.Prefab("CrashEffect");
        SpeedUpEffect = Ui.Prefab("SpeedUpEffect");
        // Each of the three effect prefabs gets a particle system on its root.
        foreach (GameObject fx in new[] { CrashCloud, CrashEffect, SpeedUpEffect }) fx.AddComponent<ParticleSystem>();
        Skid = Sprite(Ui.Prefab("Skid"), "Skid", 0.15f, 0.3f).gameObject;
        Skid.AddComponent<DestroyBelowScreen>();
        SkidsContainer = Ui.Prefab("Skids");
        // The marker is 7 wide, wider than the 6-unit road of five lanes.
        Checkpoint = Sprite(Ui.Prefab("CheckpointMarker"), "Checkpoint", 7, 0.3f).gameObject;
    }

    /// <summary>A moving body: layer, Rigidbody2D with mass, a box collider and its sprite.</summary>
    static GameObject Body(string name, string layer, float w, float h)
    {
        GameObject g = Ui.Prefab(name);
        g.layer = LayerMask.NameToLayer(layer);
        Rigidbody2D rb = g.AddComponent<Rigidbody2D>();
        rb.mass = 1;
        rb.drag = 0.5f;
        rb.angularDrag = 0.5f;
        g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        // The physics stays on the root, while the sprite and its Shadow go on a Gfx child named
        // after the prefab.
        Sprite(Ui.Go("Gfx", g), name, w, h).gameObject.AddComponent<Shadow>();
        return g;
    }

    /// <summary>A pickup riding its lane; a trigger, so touching it never counts as a crash.</summary>
    static GameObject Pickup<T>(string name, string layer) where T : CollectibleHandler
    {
        GameObject g = Body(name, layer, 0.6f, 0.6f);
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        g.AddComponent<CollectibleSimulator>();
        T h = g.AddComponent<T>();
        // Body puts the only tk2dSprite on the Gfx child, so the first match, counting inactive
        // objects too, is that child.
        h.gfx = g.GetComponentsInChildren<tk2dSprite>(true)[0].gameObject;
        h.flash = Fx(g, "Flash");
        return g;
    }

    static tk2dSprite Sprite(GameObject g, string sprite, float w, float h)
    {
        tk2dSprite s = g.AddComponent<tk2dSprite>();
        s.SetSprite(sprite);
        s.scale = new Vector3(w, h, 1);
        return s;
    }

    static Transform[] Wheels(GameObject car, float length)
    {
        // The rear wheels sit at x ±0.35 and 35% of the length behind the centre, so a 1.8-long
        // car puts them at y -0.63.
        return new[] { Ui.Go("WheelRearLeft", car, -0.35f, -length * 0.35f).transform, Ui.Go("WheelRearRight", car, 0.35f, -length * 0.35f).transform };
    }

    static ParticleSystem Fx(GameObject parent, string name, bool active = true)
    {
        ParticleSystem p = Ui.Go(name, parent).AddComponent<ParticleSystem>();
        // When active is false the effect starts inactive, as the player's speed-up and shield
        // particles do.
        p.gameObject.SetActive(active);
        return p;
    }
}
