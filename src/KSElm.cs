using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One command of a scenario (Resources/Scenario/&lt;name&gt;.txt): its name and its key=value
/// attributes. Load reads a scenario into its commands: a text line becomes "ch" commands (text=),
/// "[name k=v ...]" and "@name k=v ..." are commands, "*name" is a label (name "label", attribute
/// name), ";" starts a comment line.
/// </summary>
public class KSElm
{
    public string Name;
    public Dictionary<string, string> Attrs = new Dictionary<string, string>();

    public bool isVoid(string key)
    {
        return !Attrs.ContainsKey(key);
    }

    public string String(string key, string def)
    {
        string value;
        return Attrs.TryGetValue(key, out value) ? value : def;
    }

    public int Int(string key, int def)
    {
        int value;
        return int.TryParse(String(key, null), out value) ? value : def;
    }

    public bool Boolen(string key, bool def)
    {
        string value = String(key, null);
        if (value == null)
        {
            return def;
        }
        return value == "1" || value.ToLower() == "true";
    }

    /// <summary>
    /// The commands of the scenario, or null when there is none of that name (a path's extension
    /// is dropped).
    /// </summary>
    public static List<KSElm> Load(string storage)
    {
        if (string.IsNullOrEmpty(storage))
        {
            return null;
        }
        int dot = storage.LastIndexOf('.');
        if (dot > storage.LastIndexOf('/'))
        {
            storage = storage.Substring(0, dot);
        }
        TextAsset asset = Resources.Load<TextAsset>("Scenario/" + storage);
        return asset == null ? null : Parse(asset.text);
    }

    public static List<KSElm> Parse(string text)
    {
        List<KSElm> list = new List<KSElm>();
        foreach (string raw in text.Replace("\r", string.Empty).Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line[0] == ';')
            {
                continue;
            }
            if (line[0] == '*')
            {
                KSElm label = new KSElm { Name = "label" };
                label.Attrs["name"] = line.Substring(1).Trim();
                list.Add(label);
                continue;
            }
            if (line[0] == '@')
            {
                list.Add(Tag(line.Substring(1)));
                continue;
            }
            int pos = 0;
            while (pos < line.Length)
            {
                int open = line.IndexOf('[', pos);
                int close = open < 0 ? -1 : line.IndexOf(']', open);
                if (open < 0 || close < 0)
                {
                    AddText(list, line.Substring(pos));
                    break;
                }
                AddText(list, line.Substring(pos, open - pos));
                list.Add(Tag(line.Substring(open + 1, close - open - 1)));
                pos = close + 1;
            }
        }
        return list;
    }

    private static void AddText(List<KSElm> list, string text)
    {
        if (text.Length > 0)
        {
            KSElm elm = new KSElm { Name = "ch" };
            elm.Attrs["text"] = text;
            list.Add(elm);
        }
    }

    /// <summary>
    /// "name k=v k2="v 2" flag": a key without value reads as "true".
    /// </summary>
    private static KSElm Tag(string body)
    {
        KSElm elm = new KSElm();
        List<string> words = new List<string>();
        StringBuilder word = new StringBuilder();
        bool quoted = false;
        foreach (char c in body.Trim())
        {
            if (c == '"')
            {
                quoted = !quoted;
            }
            else if (c == ' ' && !quoted)
            {
                if (word.Length > 0)
                {
                    words.Add(word.ToString());
                    word.Length = 0;
                }
            }
            else
            {
                word.Append(c);
            }
        }
        if (word.Length > 0)
        {
            words.Add(word.ToString());
        }
        elm.Name = words.Count > 0 ? words[0] : string.Empty;
        for (int i = 1; i < words.Count; i++)
        {
            int eq = words[i].IndexOf('=');
            if (eq < 0)
            {
                elm.Attrs[words[i]] = "true";
            }
            else
            {
                elm.Attrs[words[i].Substring(0, eq)] = words[i].Substring(eq + 1);
            }
        }
        return elm;
    }

    /// <summary>
    /// Index of the label (with or without its leading '*'), or -1.
    /// </summary>
    public static int FindLabel(List<KSElm> list, string target)
    {
        string name = string.IsNullOrEmpty(target) ? string.Empty : target.TrimStart('*');
        for (int i = 0; list != null && i < list.Count; i++)
        {
            if (list[i].Name == "label" && list[i].String("name", null) == name)
            {
                return i;
            }
        }
        return -1;
    }
}
