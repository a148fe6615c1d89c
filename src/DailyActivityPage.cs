/*
 * Shows one icon per distinct activity type, reusing a pool of item objects. SetModel does nothing
 * while the object is inactive; otherwise it dedupes the models by type, grows the pool and hides
 * surplus items, then hands each visible item its model.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动页panel
/// </summary>
public class DailyActivityPage : MonoBehaviour
{
    public DailyActivityPageItem item;

    private List<DailyActivityPageItem> _items = new List<DailyActivityPageItem>();
    /// <summary>
    /// Keyed by exact type; only the first model seen for each type is kept.
    /// </summary>
    private Dictionary<int, DailyActivityModel> _types = new Dictionary<int, DailyActivityModel>();

    private void Awake()
    {
        _items.Add(item);
    }

    public void SetModel(List<DailyActivityModel> models)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        ResetData(models);
        CreateItem();
        UpdateItem();
    }

    private void ResetData(List<DailyActivityModel> models)
    {
        _types.Clear();
        foreach (var m in models)
        {
            if (!_types.ContainsKey(m.type))
            {
                _types.Add(m.type, m);
            }
        }
    }

    private void CreateItem()
    {
        // The template item is the first pool entry: with 3 types and a pool of 1, two clones are
        // made under this transform, and with 5 pooled and 2 types, items 2 to 4 are hidden.
        for (int i = _items.Count; i < _types.Count; i++)
        {
            var item = Instantiate(this.item, transform, false);
            _items.Add(item);
        }
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].SetActiveEx(i < _types.Count);
        }
    }

    private void UpdateItem()
    {
        var models = new DailyActivityModel[_types.Count];
        _types.Values.CopyTo(models, 0);
        for (int i = 0; i < models.Length; i++)
        {
            _items[i].SetModel(models[i]);
        }
    }
}
