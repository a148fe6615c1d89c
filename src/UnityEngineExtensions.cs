using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>
/// Null-safe helpers on GameObjects and components, and readers of config and reply JSON.
/// </summary>
public static class UnityEngineExtensions
{
    /// <summary>
    /// Activates or deactivates, touching the object only when it changes; null does nothing.
    /// </summary>
    public static void SetActiveEx(this GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    public static void SetActiveEx(this Component component, bool active)
    {
        if (component != null)
        {
            component.gameObject.SetActiveEx(active);
        }
    }

    /// <summary>
    /// Shows or hides by scale (1 or 0), keeping the object active.
    /// </summary>
    public static void SetScaleEx(this GameObject go, bool show)
    {
        if (go != null)
        {
            go.transform.localScale = show ? Vector3.one : Vector3.zero;
        }
    }

    public static void SetScaleEx(this Component component, bool show)
    {
        if (component != null)
        {
            component.gameObject.SetScaleEx(show);
        }
    }

    public static RectTransform Rect(this GameObject go)
    {
        return go.GetComponent<RectTransform>();
    }

    public static RectTransform Rect(this Component component)
    {
        return component.GetComponent<RectTransform>();
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        return component != null ? component : go.AddComponent<T>();
    }

    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        return component.gameObject.GetOrAddComponent<T>();
    }

    /// <summary>
    /// Resets the local position and scale of a newly placed object.
    /// </summary>
    public static void Init(this Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
    }

    public static void RemoveAllChildren(this Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(trans.GetChild(i).gameObject);
        }
    }

    #region json

    public static bool IsEmpty(this JsonData json)
    {
        if (json == null)
        {
            return true;
        }
        if (json.IsArray || json.IsObject)
        {
            return json.Count == 0;
        }
        return json.IsString && string.IsNullOrEmpty((string)json);
    }

    public static int ToInt(this JsonData json)
    {
        return (int)json.ToDouble();
    }

    public static bool ToBool(this JsonData json)
    {
        return json.ToDouble() != 0;
    }

    public static long ToLong(this JsonData json)
    {
        if (json != null && json.IsLong)
        {
            return (long)json;
        }
        return (long)json.ToDouble();
    }

    public static float ToFloat(this JsonData json)
    {
        return (float)json.ToDouble();
    }

    /// <summary>
    /// Any JSON number, a number in a string or a bool as a double; anything else is 0.
    /// </summary>
    private static double ToDouble(this JsonData json)
    {
        if (json == null)
        {
            return 0;
        }
        if (json.IsInt)
        {
            return (int)json;
        }
        if (json.IsLong)
        {
            return (long)json;
        }
        if (json.IsDouble)
        {
            return (double)json;
        }
        if (json.IsBoolean)
        {
            return (bool)json ? 1 : 0;
        }
        double value;
        return json.IsString && double.TryParse((string)json, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    /// <summary>
    /// The elements of a JSON array; empty for anything else.
    /// </summary>
    public static IList<JsonData> ToArray(this JsonData json)
    {
        List<JsonData> list = new List<JsonData>();
        if (json != null && json.IsArray)
        {
            for (int i = 0; i < json.Count; i++)
            {
                list.Add(json[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// The members of a JSON object; empty for anything else.
    /// </summary>
    public static IDictionary<string, JsonData> ToObject(this JsonData json)
    {
        Dictionary<string, JsonData> dict = new Dictionary<string, JsonData>();
        if (json != null && json.IsObject)
        {
            foreach (string key in json.Keys)
            {
                dict[key] = json[key];
            }
        }
        return dict;
    }

    public static List<int> ToIntList(this IList<JsonData> list)
    {
        List<int> ints = new List<int>(list.Count);
        foreach (JsonData item in list)
        {
            ints.Add(item.ToInt());
        }
        return ints;
    }

    public static string ToJson(this JsonData json, bool prettyPrint)
    {
        JsonWriter writer = new JsonWriter();
        writer.PrettyPrint = prettyPrint;
        json.ToJson(writer);
        return writer.ToString();
    }

    /// <summary>
    /// A position written as [x, y(, z)] or {"x":, "y":(, "z":)}.
    /// </summary>
    public static Vector3 ToPosition(this JsonData json)
    {
        if (json == null)
        {
            return Vector3.zero;
        }
        if (json.IsArray)
        {
            return new Vector3(json.Count > 0 ? json[0].ToFloat() : 0, json.Count > 1 ? json[1].ToFloat() : 0, json.Count > 2 ? json[2].ToFloat() : 0);
        }
        IDictionary<string, JsonData> members = json.ToObject();
        JsonData x, y, z;
        members.TryGetValue("x", out x);
        members.TryGetValue("y", out y);
        members.TryGetValue("z", out z);
        return new Vector3(x.ToFloat(), y.ToFloat(), z.ToFloat());
    }

    #endregion
}
