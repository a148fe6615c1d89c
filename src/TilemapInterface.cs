using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The town map of the open town (one at a time, I): the player's buildings placed on their tiles
/// under MapRoot (a new one as it is built), the first free ground for a new building, the camera
/// that looks at it, and the building menus.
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
        PlaceBuildings();
    }

    /// <summary>
    /// Places each building not on the map yet.
    /// </summary>
    private void PlaceBuildings()
    {
        foreach (BuildingModel building in UserModel<BuildingModel, BuildingConfig>.Datas.Values)
        {
            if (mBuildings.ContainsKey(building.config_id))
            {
                continue;
            }
            mBuildings[building.config_id] = null;
            building.Config.AddBuild(MapRoot, ret =>
            {
                GameObject go = ret as GameObject;
                go.transform.localPosition = TilePosition.TilePosToPosition(building.Pos.x, building.Pos.y);
                mBuildings[building.config_id] = go.GetOrAddComponent<BuildingUnit>();
            });
        }
    }

    void __Build_Build()
    {
        PlaceBuildings();
    }

    /// <summary>
    /// The first tile, row by row from the map's corner, from which a building of that width and
    /// height covers no other building.
    /// </summary>
    public static Vector3Int FreeTile(int width, int height)
    {
        for (int y = 0; ; y++)
        {
            for (int x = 0; x <= y; x++)
            {
                foreach (Vector2Int p in new[] { new Vector2Int(x, y), new Vector2Int(y, x) })
                {
                    bool free = true;
                    foreach (BuildingModel b in UserModel<BuildingModel, BuildingConfig>.Datas.Values)
                    {
                        free &= p.x >= b.Pos.x + b.Space.x || b.Pos.x >= p.x + width || p.y >= b.Pos.y + b.Space.y || b.Pos.y >= p.y + height;
                    }
                    if (free)
                    {
                        return new Vector3Int(p.x, p.y, 0);
                    }
                }
            }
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
