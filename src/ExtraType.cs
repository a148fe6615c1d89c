/*
 * Extension helpers fill int and float lists, flat or nested one level deep, from LitJson arrays.
 * They also read values from such tables, mostly through 1-based rarity indexes.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using DG.Tweening;

public static class ExtraType
{
    /// <summary>
    /// Appends to whatever the list already holds, converting each array element with ToInt.
    /// </summary>
    public static void LoadFromJson(this List<int> list, JsonData json)
    {
        foreach (JsonData info in json.ToArray())
        {
            list.Add(info.ToInt());
        }
    }

    public static void LoadFromJson(this List<float> list, JsonData json)
    {
        foreach (JsonData info in json.ToArray())
        {
            list.Add(info.ToFloat());
        }
    }

    /// <summary>
    /// Each inner JSON array becomes a new list, so the rows keep the JSON's order and their own
    /// lengths.
    /// </summary>
    public static void LoadFromJson(this List<List<int>> list, JsonData json)
    {
        foreach (JsonData p1 in json.ToArray())
        {
            List<int> edng = new List<int>();
            foreach (JsonData p2 in p1.ToArray())
            {
                edng.Add(p2.ToInt());
            }
            list.Add(edng);
        }
    }

    public static void LoadFromJson(this List<List<float>> list, JsonData json)
    {
        foreach (JsonData p1 in json.ToArray())
        {
            List<float> edng = new List<float>();
            foreach (JsonData p2 in p1.ToArray())
            {
                edng.Add(p2.ToFloat());
            }
            list.Add(edng);
        }
    }

    /// <summary>
    /// rarity is 1-based, so rarity 1 reads list[0].
    /// </summary>
    public static int GetRarity(this List<int> list, int rarity)
    {
        return list[rarity - 1];
    }

    /// <summary>
    /// star is a 0-based row index while rarity is 1-based. For example, star 2 with rarity 3 reads
    /// list[2][2].
    /// </summary>
    public static int GetStarRarity(this List<List<int>> list, int star, int rarity)
    {
        return list[star][rarity - 1];
    }
    public static float GetStarRarity(this List<List<double>> list, int star, int rarity)
    {
        return (float)list[star][rarity - 1];
    }


    /// <summary>
    /// Both indexes are 0-based here, unlike GetStarRarity, and the double is narrowed to float.
    /// </summary>
    public static float GetValue(this List<List<double>> list, int index1, int index2)
    {
        return (float)list[index1][index2];
    }
}
