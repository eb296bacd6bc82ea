/*
 * Road visuals, a tile prefab and road item prefabs for one map. Both textures are left out of
 * JSON output, while the prefabs and spawn stats are kept.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MapData
{
    [Newtonsoft.Json.JsonIgnore]
    public Texture2D roadTexture;
    [Newtonsoft.Json.JsonIgnore]
    public Texture2D roadTextureEndCap;

    public GameObject tilePrefab;

    public List<GameObject> roadItemsPrefabs;

    public SpawnStats roadItemsSpawnStats;
}
