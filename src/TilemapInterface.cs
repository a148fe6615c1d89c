using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The town map of the open town (one at a time, I): the player's buildings placed on their tiles
/// under MapRoot, the camera that looks at it, and the building menus.
/// </summary>
public class TilemapInterface : MonoBehaviour
{
    public static TilemapInterface I;

    public RectTransform MapRoot;
    public TilemapTouch TilemapTouch;
    public BuildMenus BuildMenus;
    public TileManager TileManager = new TileManager();

    private readonly Dictionary<int, BuildingUnit> mBuildings = new Dictionary<int, BuildingUnit>();

    private void Awake()
    {
        I = this;
    }

    private void Start()
    {
        foreach (BuildingModel building in UserModel<BuildingModel, BuildingConfig>.Datas.Values)
        {
            BuildingModel placed = building;
            placed.Config.AddBuild(MapRoot, ret =>
            {
                GameObject go = ret as GameObject;
                go.transform.localPosition = TilePosition.TilePosToPosition(placed.Pos.x, placed.Pos.y);
                mBuildings[placed.config_id] = go.GetOrAddComponent<BuildingUnit>();
            });
        }
    }

    private void OnDestroy()
    {
        if (I == this)
        {
            I = null;
        }
    }

    /// <summary>
    /// The placed building of that building id, or null.
    /// </summary>
    public BuildingUnit GetBuildingWithConfig(int buildId)
    {
        BuildingUnit unit;
        return mBuildings.TryGetValue(buildId, out unit) ? unit : null;
    }

    /// <summary>
    /// Scrolls the map (at once) so the tile is in the middle of the screen.
    /// </summary>
    public void MapMovePos(Vector3Int pos, bool anim)
    {
        MapRoot.anchoredPosition = -TilePosition.TilePosToPosition(pos.x, pos.y);
    }
}

/// <summary>
/// The camera the town map is seen through, for touches on buildings.
/// </summary>
public class TilemapTouch : MonoBehaviour
{
    public Camera Camera;
}

/// <summary>
/// Menus of a building tapped on the map: its info and its strengthening view.
/// </summary>
public class BuildMenus : MonoBehaviour
{
    public void OpenBuildingInfoView(BuildingModel building)
    {
        ViewController.Navigation.OpenViewAsync("BuildingInfoView", false, null);
    }

    public void OpenBuildingStrengthenView(BuildingModel building)
    {
        ViewController.Navigation.OpenViewAsync("BuildingStrengthenView", false, null);
    }
}

/// <summary>
/// The map's tiles by position; every tile is open (buildable).
/// </summary>
public class TileManager
{
    private readonly Dictionary<Vector2Int, TileGroup> mTiles = new Dictionary<Vector2Int, TileGroup>();

    public TileGroup Get(int x, int y)
    {
        Vector2Int key = new Vector2Int(x, y);
        TileGroup tile;
        if (!mTiles.TryGetValue(key, out tile))
        {
            tile = new TileGroup();
            mTiles[key] = tile;
        }
        return tile;
    }
}

public class TileGroup
{
    public bool IsOpen = true;
}

/// <summary>
/// Where a tile of the isometric map sits on the map's plane.
/// </summary>
public static class TilePosition
{
    public const float TileWidth = 256f;
    public const float TileHeight = 128f;

    /// <summary>
    /// Height of a floor tile's box above the ground.
    /// </summary>
    public const float BoxHeight = 64f;

    public static Vector2 TilePosToPosition(int x, int y)
    {
        return new Vector2((x - y) * TileWidth / 2f, (x + y) * TileHeight / 2f);
    }
}
