using LitJson;

/// <summary>
/// Reads an optional key of a server or table object: null when the object lacks it (LitJson's
/// indexer throws there).
/// </summary>
public static class JsonField
{
    public static JsonData Get(JsonData json, string key)
    {
        if (json == null || !json.IsObject || !json.ContainsKey(key))
        {
            return null;
        }
        return json[key];
    }
}
