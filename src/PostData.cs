using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Form fields of a request, sent form-encoded by HttpAPI.
/// </summary>
public class PostData : Dictionary<string, string>
{
    public void Add(string key, int value)
    {
        Add(key, value.ToString());
    }

    public void Add(string key, long value)
    {
        Add(key, value.ToString());
    }

    public string GetPostString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> pair in this)
        {
            if (sb.Length > 0)
            {
                sb.Append('&');
            }
            sb.Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
        }
        return sb.ToString();
    }
}
