/*
 * Keeps one highlight object per tile, cloned from Template under this transform and stored by x
 * then y, so a tile never gets two. Road highlighting marks a single tile and moves the JianTou
 * marker onto it. Floor highlighting marks a rectangle raised by one box height. Clear removes one
 * tile's object, while ClearAll destroys all of them and hides the marker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TileHighlight : MonoBehaviour
{
    public GameObject JianTou;

    public GameObject Template;

    //x, y, gameobject
    Dictionary<int, Dictionary<int, GameObject>> _highlights = new Dictionary<int, Dictionary<int, GameObject>>();

    Color _enabledColor = new Color(0, 1, 0, 0.2f);
    Color _disabledColor = new Color(1, 0, 1, 0.2f);
    // Use this for initialization
    void Start()
    {
        JianTou.SetActiveEx(false);
    }

    public void ClearAll()
    {
        foreach (var map in _highlights)
        {
            foreach (var kv in map.Value)
            {
                GameObject.Destroy(kv.Value);
            }
        }
        _highlights.Clear();
        JianTou.SetActiveEx(false);
    }

    public void Clear(int x, int y)
    {
        if (!_highlights.ContainsKey(x))
        {
            return;
        }

        if (!_highlights[x].ContainsKey(y))
        {
            return;
        }
        var go = _highlights[x][y];
        GameObject.Destroy(go);
        // The emptied column dictionary stays in place, and the JianTou marker is left as it is.
        _highlights[x].Remove(y);
    }

    public void SetRoadHighlight(int x, int y)
    {
        if (!_highlights.ContainsKey(x))
        {
            _highlights[x] = new Dictionary<int, GameObject>();
        }

        // An existing cell is reused as is, so a tile keeps the position it got when first
        // created, raised or not.
        if (!_highlights[x].ContainsKey(y))
        {
            var tile = GameObject.Instantiate<GameObject>(Template, transform);
            UpdatePosition(tile, x, y, false);
            _highlights[x][y] = tile;
        }

        JianTou.SetActiveEx(true);
        JianTou.transform.position = _highlights[x][y].transform.position;
    }

    public void SetFloorHighlight(int x, int y, int w, int h)
    {
        // Covers columns x to x+w-1 and rows y to y+h-1; for x=3, y=5, w=2, h=2 that is (3,5),
        // (3,6), (4,5) and (4,6); a zero or negative size marks nothing.
        for (int i = x; i < x + w; i++)
        {
            for (int j = y; j < y + h; j++)
            {
                if (!_highlights.ContainsKey(i))
                {
                    _highlights[i] = new Dictionary<int, GameObject>();
                }

                if (!_highlights[i].ContainsKey(j))
                {
                    var tile = GameObject.Instantiate<GameObject>(Template, transform);
                    UpdatePosition(tile, i, j, true);
                    _highlights[i][j] = tile;
                }
            }
        }
    }

    private void UpdatePosition(GameObject obj, int x, int y, bool offset)
    {
        obj.GetComponent<RectTransform>().anchoredPosition = TilePosition.TilePosToPosition(x, y) + new Vector2(0, offset ? TilePosition.BoxHeight : 0);
    }
}
