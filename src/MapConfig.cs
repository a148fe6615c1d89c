/*
 * Holds one map's configuration row and turns its resource_id into display assets. Each sprite
 * getter looks up the ResourcesConfig row for resource_id and builds a path from a PathInfo folder
 * plus that row's file name. Most of them swap in a fixed default sprite when the loader returns
 * null. SetAnimBg instead spawns an effect prefab under a given root and moves its renderers to
 * the BG sorting layer. GetFromEvent reaches a map from an event id through MapEventConfig.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MapConfig : ConfigModel<MapConfig>
{
    public int map_id;
    public string map_name;
    public int element;
    public string description;
    public int map_type;
    public int finish_event;
    public Condition Condition;
    public int start_time;
    public int end_time;
    public JsonData hour;
    public JsonData weekday;
    public int resource_id;
    public int sort;
    public string version_open;
    public int encounter_prob;

    /// <summary>
    /// Resolves the owning map in two lookups: the event row first, then that row's map_id.
    /// </summary>
    public static MapConfig GetFromEvent(int event_id)
    {
        MapEventConfig config = MapEventConfig.Get(event_id);
        return Get(config.map_id);
    }

    public SpriteInfo GetBookMapIcon()
    {
        var resConfig = ResourcesConfig.Get(resource_id);
        // If the loader returns null for book_bg, the fixed book_map01 sprite is used instead.
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageBookPath + resConfig.book_bg);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageBookPath + "book_map01");
        }
        return info;
    }

    public SpriteInfo GetBg()
    {
        var resConfig = ResourcesConfig.Get(resource_id);
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageMapBgPath + resConfig.icon_big);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageMapBgPath + "mapbg_01");
        }
        return info;
    }

    public void SetAnimBg(GameObject root)
    {
        var resConfig = ResourcesConfig.Get(resource_id);
        // Reuses icon_big, the same name GetBg loads as a still image, to pick a prefab under
        // Effects/, with no fallback here.
        GameObject res = Loader.GetViewPrefab("Effects/" + resConfig.icon_big, root.transform);
        Renderer[] renders = res.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            // Every renderer in the spawned prefab, nested children included, goes onto the BG
            // sorting layer.
            renders[i].sortingLayerName = "BG";
        }
    }

    public SpriteInfo GetAutoExploreBg()
    {
        var resConfig = ResourcesConfig.Get(resource_id);
        // Unlike the other getters, this returns the loader's result as is, with no default
        // sprite.
        var obj = Loader.GetSpriteInfo(PathInfo.ImageAutoExploreBgPath + resConfig.auto_explore_bg);
        return obj;
    }

    public SpriteInfo GetIcon()
    {
        var resConfig = ResourcesConfig.Get(resource_id);
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageMapIconPath + resConfig.icon);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageMapIconPath + "mapicon_02");
        }
        return info;
    }

    public SpriteInfo GetElementIcon()
    {
        return GameImageTool.GetElementIcon(element);
    }
}
