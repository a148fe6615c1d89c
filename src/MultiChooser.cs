/*
 * SetChooseState makes toggles from ItemPrefab only for options beyond those made before, and
 * hides any toggle past the options given. It labels and places each shown toggle on the grid and
 * turns it on when its index is in the chosen list. Later toggle changes add or remove that index
 * in the same list, so the caller reads the choices from its own list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Group of options that can each be switched on or off, ColumnCount to a row, CellSize apart.
/// The chosen option indexes are kept in the list given to SetChooseState, in place.
/// </summary>
public class MultiChooser : MonoBehaviour
{
    public UIText TabText;
    public GameObject ItemPrefab;
    public int ColumnCount = 1;
    public Vector2 CellSize = new Vector2(158, -73);

    private List<Toggle> mItems = new List<Toggle>();
    private List<int> mChosen;

    public void SetTabText(string text)
    {
        TabText.text = text;
    }

    public void SetChooseState(string[] infos, List<int> chosen)
    {
        mChosen = chosen;
        ItemPrefab.SetActiveEx(false);
        for (int i = mItems.Count; i < infos.Length; i++)
        {
            GameObject go = Instantiate(ItemPrefab, transform);
            go.name = "Option" + i;
            Toggle toggle = go.GetOrAddComponent<Toggle>();
            int index = i;
            toggle.onValueChanged.AddListener(on => OnItemChanged(index, on));
            mItems.Add(toggle);
        }
        // A ColumnCount below 1 counts as one column. With 2 columns, option 4 sits at column 0,
        // row 2, that is (0, CellSize.y * 2).
        int columns = Mathf.Max(ColumnCount, 1);
        for (int i = 0; i < mItems.Count; i++)
        {
            Toggle toggle = mItems[i];
            toggle.gameObject.SetActiveEx(i < infos.Length);
            if (i >= infos.Length)
            {
                continue;
            }
            Text label = toggle.GetComponentInChildren<Text>(true);
            if (label == null)
            {
                label = toggle.gameObject.AddComponent<UIText>();
            }
            label.text = infos[i];
            toggle.GetComponent<RectTransform>().anchoredPosition = new Vector2(CellSize.x * (i % columns), CellSize.y * (i / columns));
            // mChosen is already set here, so any listener call this fires only adds or removes
            // indexes that already match chosen.
            toggle.isOn = chosen.Contains(i);
        }
    }

    private void OnItemChanged(int index, bool on)
    {
        // The Contains check keeps each index in the list at most once.
        if (on && !mChosen.Contains(index))
        {
            mChosen.Add(index);
        }
        else if (!on)
        {
            mChosen.Remove(index);
        }
    }
}
