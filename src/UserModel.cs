using System.Collections.Generic;
using LitJson;

/// <summary>
/// Base of a player's own things of one kind (roles, trumps, items...): class RoleModel :
/// UserModel&lt;RoleModel, RoleConfig&gt;. Datas holds them by id, the string the server keys
/// them by. A server list is an array of entries or an object of entries keyed by id; each entry
/// carries the id under the key the caller names. updateSimple resolves Config from config_id,
/// updateExtra reads the rest.
/// </summary>
public class UserModel<TModel, TConfig> where TModel : UserModel<TModel, TConfig>, new() where TConfig : ConfigModel<TConfig>
{
    public delegate bool ListWithCallback(TModel model);

    public static Dictionary<string, TModel> Datas = new Dictionary<string, TModel>();
    protected static bool _dataChanged;
    private static TModel user;

    public string id;
    public int config_id;
    public TConfig Config;

    /// <summary>
    /// The one instance of a kind that has a single model per player, such as the guide state.
    /// </summary>
    public static TModel User
    {
        get
        {
            if (user == null)
            {
                user = new TModel();
            }
            return user;
        }
    }

    public static void ClearInstance()
    {
        user = null;
    }

    public static TModel Get(string id)
    {
        TModel model;
        if (id != null && Datas.TryGetValue(id, out model))
        {
            return model;
        }
        return null;
    }

    public static TModel Get(int id)
    {
        return Get(id.ToString());
    }

    /// <summary>
    /// A new list of all models each call.
    /// </summary>
    public static List<TModel> List(bool copy = true)
    {
        return new List<TModel>(Datas.Values);
    }

    public static List<TModel> ListWith(ListWithCallback match)
    {
        List<TModel> list = new List<TModel>();
        foreach (TModel model in Datas.Values)
        {
            if (match(model))
            {
                list.Add(model);
            }
        }
        return list;
    }

    public static int Count()
    {
        return Datas.Count;
    }

    public static TModel First()
    {
        foreach (TModel model in Datas.Values)
        {
            return model;
        }
        return null;
    }

    /// <summary>
    /// Replaces every model with those of the list.
    /// </summary>
    public static void LoadFromJsonList(JsonData json, string idKey)
    {
        Datas.Clear();
        UpdateFromJsonList(json, idKey);
    }

    /// <summary>
    /// Updates the models in the list and adds the new ones; an entry that is null removes its
    /// model. Each model added or updated is passed to the callback.
    /// </summary>
    public static void UpdateFromJsonList(JsonData json, string idKey, System.Action<TModel> callback = null)
    {
        if (json == null || !(json.IsArray || json.IsObject))
        {
            return;
        }
        _dataChanged = true;
        if (json.IsArray)
        {
            for (int i = 0; i < json.Count; i++)
            {
                Update(json[i], EntryId(json[i], idKey, null), callback);
            }
            return;
        }
        foreach (string key in new List<string>(json.Keys))
        {
            Update(json[key], EntryId(json[key], idKey, key), callback);
        }
    }

    /// <summary>
    /// One entry (an object holding idKey), or an object of entries keyed by id; with no idKey the
    /// key is the id.
    /// </summary>
    public static void UpdateFromJsonObject(JsonData json, string idKey)
    {
        if (idKey != null && JsonField.Get(json, idKey) != null)
        {
            _dataChanged = true;
            Update(json, EntryId(json, idKey, null), null);
            return;
        }
        UpdateFromJsonList(json, idKey);
    }

    /// <summary>
    /// A model made from one entry, not kept in Datas.
    /// </summary>
    public static TModel Create(JsonData json, string idKey)
    {
        TModel model = new TModel();
        model.id = EntryId(json, idKey, null);
        model.updateSimple(json);
        model.updateExtra(json);
        return model;
    }

    private static string EntryId(JsonData entry, string idKey, string key)
    {
        JsonData value = idKey == null ? null : JsonField.Get(entry, idKey);
        return value != null ? value.ToString() : key;
    }

    private static void Update(JsonData entry, string id, System.Action<TModel> callback)
    {
        if (id == null || (entry != null && !entry.IsObject))
        {
            return;
        }
        TModel model = Get(id);
        if (entry == null)
        {
            if (model != null)
            {
                Datas.Remove(id);
                model.OnDelete();
            }
            return;
        }
        if (model == null)
        {
            model = new TModel();
            model.id = id;
            model.updateSimple(entry);
            Datas[id] = model;
        }
        model.updateExtra(entry);
        if (callback != null)
        {
            callback(model);
        }
    }

    /// <summary>
    /// Resolves Config once config_id is known: subclasses set it from their entry first; when
    /// none is set the id is the config id.
    /// </summary>
    public virtual void updateSimple(JsonData json)
    {
        if (config_id == 0)
        {
            int.TryParse(id, out config_id);
        }
        Config = ConfigModel<TConfig>.Get(config_id);
    }

    public virtual void updateExtra(JsonData json)
    {
    }

    public virtual void OnDelete()
    {
    }

    protected void UpdateValue(ref int value, JsonData json)
    {
        if (json != null && (json.IsInt || json.IsLong || json.IsDouble || json.IsString))
        {
            value = json.ToInt();
        }
    }

    protected void UpdateValue(ref long value, JsonData json)
    {
        if (json != null && (json.IsInt || json.IsLong || json.IsDouble || json.IsString))
        {
            value = json.ToLong();
        }
    }

    protected void UpdateValue(ref bool value, JsonData json)
    {
        if (json == null)
        {
            return;
        }
        value = json.IsBoolean ? (bool)json : json.ToInt() != 0;
    }

    protected void UpdateValue(ref string value, JsonData json)
    {
        if (json != null)
        {
            value = json.ToString();
        }
    }

    protected void UpdateValue(ref List<int> value, JsonData json)
    {
        if (json == null || !json.IsArray)
        {
            return;
        }
        value = new List<int>();
        for (int i = 0; i < json.Count; i++)
        {
            value.Add(json[i].ToInt());
        }
    }
}
