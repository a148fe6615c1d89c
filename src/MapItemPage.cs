using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One page of MapView: a button per map from start up to end of its list; a click is MapView's
/// OnMapClick.
/// </summary>
public class MapItemPage : PageViewCell
{
    public Button MapTemplate;

    private readonly List<Button> mMaps = new List<Button>();

    void Awake()
    {
        MapTemplate.gameObject.SetActiveEx(false);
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
