using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Words players may not write, one a line in Resources/Config/maskword (none when it is absent).
/// </summary>
public static class MaskWordTool
{
    private static List<string> mWords;

    private static List<string> Words
    {
        get
        {
            if (mWords == null)
            {
                mWords = new List<string>();
                TextAsset asset = Resources.Load<TextAsset>("Config/maskword");
                if (asset != null)
                {
                    foreach (string line in asset.text.Split('\n'))
                    {
                        string word = line.Trim();
                        if (word.Length > 0)
                        {
                            mWords.Add(word);
                        }
                    }
                }
            }
            return mWords;
        }
    }

    public static bool HaveMaskWord(string text)
    {
        foreach (string word in Words)
        {
            if (text.Contains(word))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The text with each masked word turned into as many '*'.
    /// </summary>
    public static string ReplaceMaskWord(string text)
    {
        foreach (string word in Words)
        {
            text = text.Replace(word, new string('*', word.Length));
        }
        return text;
    }
}
