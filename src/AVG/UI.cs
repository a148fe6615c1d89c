using System.Collections.Generic;
using UnityEngine;

namespace AVG.UI
{
    /// <summary>
    /// One line read in the story: the speaker's head icon (null for narration), the text and its
    /// voice file (empty when none).
    /// </summary>
    public class HistoryUnit
    {
        public string icon;
        public string text;
        public string cv;
    }

    /// <summary>
    /// The back-log of the story being read, oldest first; BacklogView lists it.
    /// </summary>
    public static class History
    {
        private static readonly List<HistoryUnit> units = new List<HistoryUnit>();

        public static int Count
        {
            get { return units.Count; }
        }

        public static HistoryUnit GetUnit(int index)
        {
            return units[index];
        }

        public static void Add(string icon, string text, string cv)
        {
            units.Add(new HistoryUnit { icon = icon, text = text, cv = cv ?? string.Empty });
        }

        public static void Clear()
        {
            units.Clear();
        }
    }

    /// <summary>
    /// The story stage's voice channel, made on first use and kept across scenes.
    /// </summary>
    public static class Stage
    {
        private static AudioSource source;

        public static AudioSource AudioSource
        {
            get
            {
                if (source == null)
                {
                    GameObject go = new GameObject("Stage");
                    Object.DontDestroyOnLoad(go);
                    source = go.AddComponent<AudioSource>();
                }
                return source;
            }
        }
    }
}
