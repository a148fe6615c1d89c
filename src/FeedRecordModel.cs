/*
 * Keeps, for each role id, the feel value recorded for each item id, in one static two-level map.
 * InitFromJson clears the map and refills it from a whole reply, and AddRecord sets single
 * entries.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// What each role felt about each item it was given: feed_record is
/// {role_id: {item_id: feel}}.
/// </summary>
public static class FeedRecordModel
{
    private static readonly Dictionary<int, Dictionary<int, int>> records = new Dictionary<int, Dictionary<int, int>>();

    public static void InitFromJson(JsonData json)
    {
        records.Clear();
        if (json == null || !json.IsObject)
        {
            return;
        }
        foreach (string roleId in json.Keys)
        {
            JsonData items = json[roleId];
            if (items == null || !items.IsObject)
            {
                continue;
            }
            foreach (string itemId in items.Keys)
            {
                // Keys must be numeric strings: int.Parse throws on any other key, and the entries
                // added before it stay in the map.
                AddRecord(int.Parse(roleId), int.Parse(itemId), items[itemId].ToInt());
            }
        }
    }

    public static void AddRecord(int roleId, int itemId, int feel)
    {
        Dictionary<int, int> items;
        if (!records.TryGetValue(roleId, out items))
        {
            items = new Dictionary<int, int>();
            records[roleId] = items;
        }
        // A repeated item id overwrites the earlier feel.
        items[itemId] = feel;
    }
}
