// Stand-in for Prime31's global MiniJSON class: JSON to and from Hashtable/ArrayList, parsed and written by LitJson.
using System;
using System.Collections;
using LitJson;

public class MiniJSON
{
    // Objects become Hashtable, arrays ArrayList, whole numbers long, other numbers double;
    // text that is not a JSON object or array gives null.
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            return FromData(JsonMapper.ToObject(json));
        }
        catch (JsonException)
        {
            return null;
        }
    }

    // Dictionaries become objects and other collections arrays; an enum is written as its number,
    // any other value that is not a string, number or bool as its ToString().
    public static string jsonEncode(object json)
    {
        JsonWriter writer = new JsonWriter();
        Write(writer, json);
        return writer.ToString();
    }

    static object FromData(JsonData d)
    {
        if (d == null)
        {
            return null;
        }
        if (d.IsObject)
        {
            Hashtable table = new Hashtable();
            foreach (string key in d.Keys)
            {
                table[key] = FromData(d[key]);
            }
            return table;
        }
        if (d.IsArray)
        {
            ArrayList list = new ArrayList();
            for (int i = 0; i < d.Count; i++)
            {
                list.Add(FromData(d[i]));
            }
            return list;
        }
        if (d.IsString)
        {
            return (string)d;
        }
        if (d.IsBoolean)
        {
            return (bool)d;
        }
        if (d.IsDouble)
        {
            return (double)d;
        }
        if (d.IsInt)
        {
            // Whole numbers come back as long, so "7" gives 7L, while Prime31's MiniJSON parses
            // every number as a double; a whole number that code there unboxes as double must be
            // unboxed as long here.
            return (long)(int)d;
        }
        if (d.IsLong)
        {
            return (long)d;
        }
        return null;
    }

    static void Write(JsonWriter w, object value)
    {
        if (value == null)
        {
            w.Write((string)null);
            return;
        }
        switch (Convert.GetTypeCode(value))
        {
            case TypeCode.String:
            case TypeCode.Char:
                w.Write(value.ToString());
                return;
            case TypeCode.Boolean:
                w.Write((bool)value);
                return;
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
                w.Write(Convert.ToInt64(value));
                return;
            case TypeCode.UInt64:
                w.Write(Convert.ToUInt64(value));
                return;
            case TypeCode.Single:
            case TypeCode.Double:
                w.Write(Convert.ToDouble(value));
                return;
            case TypeCode.Decimal:
                w.Write(Convert.ToDecimal(value));
                return;
        }
        if (value is IDictionary)
        {
            w.WriteObjectStart();
            foreach (DictionaryEntry e in (IDictionary)value)
            {
                w.WritePropertyName(e.Key.ToString());
                Write(w, e.Value);
            }
            w.WriteObjectEnd();
        }
        else if (value is IEnumerable)
        {
            w.WriteArrayStart();
            foreach (object item in (IEnumerable)value)
            {
                Write(w, item);
            }
            w.WriteArrayEnd();
        }
        else
        {
            w.Write(value.ToString());
        }
    }
}
