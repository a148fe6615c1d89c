using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

/// <summary>
/// Base of every config-table row: class XConfig : ConfigModel&lt;XConfig&gt;. A table is the plain
/// JSON file Config/&lt;name&gt;.json, read through Loader: an array of rows, or one object for a
/// single-row table such as game_config (User). Each row is filled by field name and kept in Datas
/// under its first field, the table's id. Loading adds to what is there; Reset clears it.
/// </summary>
public class ConfigModel<T> where T : ConfigModel<T>
{
    public static Dictionary<int, T> Datas = new Dictionary<int, T>();

    private static T user;
    private static FieldInfo idField;

    /// <summary>
    /// Set by the books when the player owns the thing this row describes, or got it lately.
    /// </summary>
    public bool IsGet;
    public bool IsNew;

    /// <summary>
    /// The first row loaded: the one row of a single-row table.
    /// </summary>
    public static T User
    {
        get { return user; }
    }

    /// <summary>
    /// Tables are small, so a load is done at once on the calling thread either way.
    /// </summary>
    public static void LoadFromFile(string name, bool async)
    {
        Load(name);
    }

    public static void LoadFromFileSync(string name)
    {
        Load(name);
    }

    /// <summary>
    /// A missing or empty file leaves the table as it is and logs a warning. OnLoadJsonEnded runs
    /// on each row as it is read, OnCheckLoadEnded on each once the whole file is in Datas.
    /// </summary>
    private static void Load(string name)
    {
        string text = Loader.GetText("Config/" + name + ".json", false);
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text.Trim()))
        {
            Utils.LogWarning("Config table missing: " + name);
            return;
        }
        T[] rows;
        if (text.TrimStart()[0] == '[')
        {
            rows = JsonMapper.ToObject<T[]>(text);
        }
        else
        {
            rows = new T[] { JsonMapper.ToObject<T>(text) };
        }
        if (idField == null)
        {
            FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            idField = fields.Length > 0 ? fields[0] : null;
        }
        bool intId = idField != null && idField.FieldType == typeof(int);
        for (int i = 0; i < rows.Length; i++)
        {
            T row = rows[i];
            int id = intId ? (int)idField.GetValue(row) : Datas.Count;
            Datas[id] = row;
            if (user == null)
            {
                user = row;
            }
            row.OnLoadJsonEnded();
        }
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].OnCheckLoadEnded();
        }
    }

    /// <summary>
    /// Null when the table has no such row, which is logged.
    /// </summary>
    public static T Get(int id)
    {
        T row = Get(id, true);
        if (row == null)
        {
            Utils.LogWarning(typeof(T).Name + " has no row " + id);
        }
        return row;
    }

    /// <summary>
    /// Null when the table has no such row; a caller that passes loadResult handles that itself.
    /// </summary>
    public static T Get(int id, bool loadResult)
    {
        T row;
        Datas.TryGetValue(id, out row);
        return row;
    }

    public static T Get(string id)
    {
        int key;
        return int.TryParse(id, out key) ? Get(key) : null;
    }

    public static T Get(string id, bool loadResult)
    {
        int key;
        return int.TryParse(id, out key) ? Get(key, loadResult) : null;
    }

    public static int Count()
    {
        return Datas.Count;
    }

    public static void Reset()
    {
        Datas.Clear();
        user = null;
    }

    public virtual void OnLoadJsonEnded()
    {
    }

    public virtual void OnCheckLoadEnded()
    {
    }
}
