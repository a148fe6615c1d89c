/*
 * Maps string keys to tiles, and Refresh fills it from two parallel public lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Tilemaps;
using System;

[Serializable]
public class BrushDictionary : Dictionary<string, TileBase>
{
    public List<string> BrushKeys = new List<string>();
    public List<TileBase> BrushValues = new List<TileBase>();
    public void Refresh()
    {
        // Pairs entries by index, so BrushValues needs at least BrushKeys.Count items; a repeated
        // key makes Add throw, including when Refresh runs on an already filled dictionary.
        for (int i = 0; i < BrushKeys.Count; ++i)
            this.Add(BrushKeys[i], BrushValues[i]);
    }
}
