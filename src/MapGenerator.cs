/*
 * Builds the race map around the map manager's path. Two RoadPatch objects each draw a spline
 * through a window of path points as a Vectrosity line. MapGenerator moves them forward in turn as
 * the player passes through each window. It also lays a grid of background tiles that follows the
 * view and spawns pooled road items at random distance intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

[System.Serializable]
public class RoadPatch
{
    /// <summary>
    /// Vectrosity line holding the spline drawn for this window of points.
    /// </summary>
    public VectorLine line;
    /// <summary>
    /// Fraction of the screen width, turned into a pixel width on every Update.
    /// </summary>
    public float _roadThicknes;

    string _name;
    /// <summary>
    /// Start of the window; the window runs up to, but not including, this index plus
    /// _pointsPerPatch.
    /// </summary>
    int _minPointIndex;//first point index for road creation
    int _maxPointIndex;
    int _pointsPerPatch;
    int _numberOfSegments;

    Texture2D _roadTexture;
    Transform _parent;

    List<Vector3> _points;

    public RoadPatch(string name, List<Vector3> points, int numberOfSegments, Texture2D roadTexture, 
        Texture2D endCapTextureFront, float roadThickness,
        int minPointIndex = 0, float textureScale = 7, 
        int pointsPerPatch = 25, Transform parent = null)
    {
        // Points are read from the map manager's Path.
        _points = Manager<MapManager>.Instance.Path;

        _name = name;
        _minPointIndex = minPointIndex;
        _pointsPerPatch = pointsPerPatch;
        _numberOfSegments = numberOfSegments;
        _maxPointIndex = _minPointIndex + _pointsPerPatch;
        _roadThicknes = roadThickness;

        _roadTexture = roadTexture;
        _parent = parent;

        line = new VectorLine(name, new List<Vector3>(numberOfSegments), roadTexture, _roadThicknes, LineType.Continuous, Joins.Weld);
        // Registers an end cap under the line's name with the road texture and the front cap
        // texture; MapGenerator.OnDestroy removes the caps by the same names.
        VectorLine.SetEndCap(name, EndCap.Both, new Texture2D[2] { roadTexture, endCapTextureFront });
        line.textureScale = 1;
        line.endCap = name;
        // Draws the first window right away.
        Update();
    }

    /// <summary>
    /// index of the first point to start create the route
    /// </summary>
    public int MinPointIndex
    {
        get
        {
            return _minPointIndex;
        }
        set
        {
            _minPointIndex = value;
        }
    }

    /// <summary>
    /// Recomputed on each read, so a changed MinPointIndex or PointsPerPatch takes effect on the
    /// next Update.
    /// </summary>
    public int MaxPointIndex
    {
        get
        {
            _maxPointIndex = _minPointIndex + _pointsPerPatch;
            return _maxPointIndex;
        }
        
    }
    /// <summary>
    /// number of points to create the route
    /// </summary>
    public int PointsPerPatch
    {
        get
        {
            return _pointsPerPatch;
        }
        set
        {
            _pointsPerPatch = value;
        }
    }

    /// <summary>
    /// Takes every step-th point of the window, e.g. indices 0 to 24 for min 0, 25 points and step
    /// 1, then rebuilds the spline and draws it in 3D. The path must hold at least MaxPointIndex
    /// points.
    /// </summary>
    public void Update(int step = 1)
    {
        List<Vector3> vectors = new List<Vector3>();
        for (int i = MinPointIndex; i < MaxPointIndex; i += step)
        {
           
            vectors.Add(_points[i]);
        }

        // Recomputed on each redraw, so the road keeps the same share of the current screen width.
        line.lineWidth = Screen.width * _roadThicknes;
        line.MakeSpline(vectors.ToArray());
        line.Draw3D();
    }

    public void Next(int step = 1)
    {
        // Jumps past the other patch. With 25 points, patch one covers 0 to 24 and patch two 24 to
        // 48; moving patch one by 48 gives 48 to 72, so it shares point 48 with the end of patch
        // two.
        _minPointIndex += 2 * PointsPerPatch - 2;
        Update(step);
    }
}

/// <summary>
/// Scene manager that owns both road patches, the background tiles and the road item pool, and
/// drives them from Start, Update and two coroutines.
/// </summary>
public class MapGenerator : Manager<MapGenerator>
{
    [Header("For Road")]
    public Transform roadContainer;
    public float roadThickness;
    public Camera theCamera;

    [Header("Road Items")]
    public Transform roadItemsContainer;

    [Header("Tile for Background")]
    public Transform backgroundContainer;

    RoadPatch _roadOne;
    RoadPatch _roadTwo;

    /// <summary>
    /// The patch the player entered last; Update moves the other one ahead.
    /// </summary>
    RoadPatch _currRoad;

    float _thickness;

    MapData _mapData;
    List<GameObject> _tilesBackground = new List<GameObject>();
    ObjectsPool<RoadItem> _objsPool = new ObjectsPool<RoadItem>();
    int _noTilesX;
    int _noTilesY;
    Vector2 _tileSize;

    void Start()
    {
        SetUpInput();

        _mapData = ManagerPersistent<DataManager>.Instance.CurrentLocation.MapData;

        _thickness = roadThickness;

        Debug.Log("??? " + Manager<MapManager>.Instance.Path.Count);

        // Each patch gets half of the map manager's pointsPerPatch, truncated, e.g. 51 gives 25.
        int pointsPerPatch = (int)(Manager<MapManager>.Instance.pointsPerPatch / 2f);

        _roadOne = new RoadPatch("RoadOne", 
            Manager<MapManager>.Instance.Path,
            200,
            _mapData.roadTexture, 
            _mapData.roadTextureEndCap,
            _thickness, 
            0,
            1,
            pointsPerPatch,
            roadContainer);
        // Starts one point before the end of road one, so the two splines meet at a shared point.
        _roadTwo = new RoadPatch("RoadTwo", 
            Manager<MapManager>.Instance.Path,
            200, 
            _mapData.roadTexture,
            _mapData.roadTextureEndCap,
            _thickness,
            pointsPerPatch-1 ,
            1,
            pointsPerPatch,
            roadContainer);

        // The constructors have already drawn each patch once; these calls draw them again.
        _roadOne.Update();
        _roadTwo.Update();

        // Road two counts as current, so road one is the first patch moved ahead.
        _currRoad = _roadTwo;

        GenerateTiles();
        // The pool gets the location's road item prefabs and its cap before the first spawn.
        _objsPool.prefabs = ManagerPersistent<DataManager>.Instance.CurrentLocation.MapData.roadItemsPrefabs;
        _objsPool.maxAllowed = _mapData.roadItemsSpawnStats.maxSpawnAllowed;
        StartCoroutine(SpawningRoutine(_mapData.roadItemsSpawnStats, CreateItem));
    }

    void Update()
    {
        // Once the player is more than five points into the current patch, the other patch jumps
        // ahead and becomes current; e.g. with road two starting at 24, player index 30 moves road
        // one to 48.
        if (Manager<MapManager>.Instance.PlayerPathPointIndex > _currRoad.MinPointIndex + 5)
        {
            if (_currRoad == _roadTwo)
            {
                _roadOne.Next();
                _currRoad = _roadOne;
            }
            else
            {
                _roadTwo.Next();
                _currRoad = _roadTwo;
            }
        }
        
    }

    /// <summary>
    /// Makes enough tiles to cover the visible world rect plus two extra columns and rows, e.g. a
    /// 20-wide view with 8-wide tiles needs ceil(2.5) + 2 = 5 columns.
    /// </summary>
    void GenerateTiles()
    {
        Rect screenRect = Utils.ScreenToWorldRect;

        tk2dSprite tileSprite = _mapData.tilePrefab.GetComponent<tk2dSprite>();
        _tileSize.x = tileSprite.GetBounds().size.x;
        _tileSize.y = tileSprite.GetBounds().size.y;

        _noTilesX = Mathf.CeilToInt(screenRect.width / _tileSize.x) + 2;
        _noTilesY = Mathf.CeilToInt(screenRect.height / _tileSize.y) + 2;
        Debug.Log(screenRect + "/" + screenRect.width + "/" + screenRect.height + "/>" + _tileSize + "/" + _noTilesX);

        for (int i = 0; i < _noTilesX; i++)
        {
            for (int j = 0; j < _noTilesY; j++)
            {
                GameObject tile = Instantiate(_mapData.tilePrefab) as GameObject;
                _tilesBackground.Add(tile);
                tile.transform.parent = backgroundContainer;
            }
        }
        StartCoroutine(UpdateTiles());
    }

    /// <summary>
    /// Spawns once, then waits in physics steps until the map distance has grown by a random amount
    /// between the min and max spawn distance, and starts a fresh copy of itself for the next
    /// spawn.
    /// </summary>
    IEnumerator SpawningRoutine(SpawnStats spawnStats, System.Action<float> spawn)
    {
        float initialDistance = Manager<MapManager>.Instance.Distance;
        float deltaDistance =  Random.Range(spawnStats.minSpawnDistance, spawnStats.maxSpawnDistance);
        spawn(initialDistance);
        while (Manager<MapManager>.Instance.Distance - initialDistance < deltaDistance)
        {
            yield return new WaitForFixedUpdate();
        }
        // Each round runs as a new coroutine; the current one ends here.
        StartCoroutine(SpawningRoutine(spawnStats, spawn));
    }

    public void CreateItem(float distance)
    {
        // Skips the spawn when the pool hands back no item.
        RoadItem item = _objsPool.CreateObj();
        if (item == null)
            return;

        item.Place(roadItemsContainer, _objsPool);
    }

    /// <summary>
    /// Snaps the tile grid to the tile-aligned corner at or below the view's lower-left every
    /// frame. Tile i goes to column i / _noTilesY and row i % _noTilesY, matching the creation
    /// order in GenerateTiles; e.g. with 4 rows, tile 6 lands in column 1, row 2.
    /// </summary>
    IEnumerator UpdateTiles()
    {
        while (true)
        {
            // The view rect is read before the end-of-frame wait, so positions use the rect from
            // earlier in the same frame.
            Rect screen = Utils.ScreenToWorldRect;
            yield return new WaitForEndOfFrame();

            for (int i = 0; i < _tilesBackground.Count; i++)
            {
                _tilesBackground[i].transform.position = new Vector3((Mathf.Floor(screen.xMin / _tileSize.x) + i / _noTilesY) * _tileSize.x,
                                                              (Mathf.Floor(screen.yMin / _tileSize.y) + i % _noTilesY) * _tileSize.y,
                                                             backgroundContainer.position.z );
            }

        }
    }

    /// <summary>
    /// Sizes this object's BoxCollider2D, if it has one, to cover the whole visible world rect.
    /// </summary>
    void SetUpInput()
    {
        BoxCollider2D inputSwipe = this.GetComponent<BoxCollider2D>();
        if (inputSwipe != null)
        {
            inputSwipe.size = new Vector2(Utils.ScreenToWorldRect.width, Utils.ScreenToWorldRect.height);
        }
    }

    /// <summary>
    /// The names must match the ones the two RoadPatch objects registered their end caps under.
    /// </summary>
    void OnDestroy()
    {
        VectorLine.RemoveEndCap("RoadOne");
        VectorLine.RemoveEndCap("RoadTwo");
    }
}
