using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One page of MapView: a button per map from start up to end of its list (a click is MapView's
/// OnMapClick), and the page turns (MapView's OnLeftClick / OnRightClick).
/// </summary>
public class MapItemPage : PageViewCell
{
    public Button MapTemplate;
    public Button PrevBtn;
    public Button NextBtn;

    private readonly List<Button> mMaps = new List<Button>();

    void Awake()
    {
        // A page made from a blank prefab builds its own parts.
        if (MapTemplate == null)
        {
            MapTemplate = NewButton("MapTemplate");
            PrevBtn = NewButton("PrevBtn");
            NextBtn = NewButton("NextBtn");
        }
        MapTemplate.gameObject.SetActiveEx(false);
        PrevBtn.onClick.AddListener(() => SendMessageUpwards("OnLeftClick", null, SendMessageOptions.DontRequireReceiver));
        NextBtn.onClick.AddListener(() => SendMessageUpwards("OnRightClick", null, SendMessageOptions.DontRequireReceiver));
    }

    private Button NewButton(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform, false);
        return go.AddComponent<Button>();
    }

    public void SetMaps(List<MapModel> maps, int start, int end)
    {
        int count = 0;
        for (int i = start; i < end && i < maps.Count; i++)
        {
            MapModel map = maps[i];
            QuestUI.Item(mMaps, MapTemplate, count++, "Map" + map.config_id, map.Config.map_name,
                () => SendMessageUpwards("OnMapClick", map.config_id, SendMessageOptions.DontRequireReceiver));
        }
        QuestUI.HideFrom(mMaps, count);
    }
}
