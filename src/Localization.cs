using System.Text;

/// <summary>
/// Text keys: a text written in Chinese is looked up by its hash key, "#$&lt;hex&gt;$#".
/// </summary>
public static class Localization
{
    public static bool HasChinese(string text)
    {
        foreach (char c in text)
        {
            if (c >= 0x4E00 && c <= 0x9FFF)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The key of a text: its 32-bit FNV-1a hash over UTF-8, in hex.
    /// </summary>
    public static string CalHashString(string text)
    {
        uint hash = 2166136261;
        foreach (byte b in Encoding.UTF8.GetBytes(text))
        {
            hash = (hash ^ b) * 16777619;
        }
        return "#$" + hash.ToString("x") + "$#";
    }
}
