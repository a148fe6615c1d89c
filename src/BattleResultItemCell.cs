using System.Collections;
using UnityEngine;

/// <summary>
/// A reward of the battle on the result screen: a closed box that opens, one after the other, to
/// show the item.
/// </summary>
public class BattleResultItemCell : TableViewCell
{
    public static Vector2 CellSize = new Vector2(120, 120);

    public ItemIconNew Icon;
    public GameObject Box;

    public void SetCRUnit(CRUnit unit)
    {
        Icon.SetCrUnit(unit);
    }

    /// <summary>The idx-th box opens 1.2 s after the one before it.</summary>
    public void OnPlayOpenBox(int idx)
    {
        gameObject.SetActiveEx(true);
        Box.SetActiveEx(true);
        Icon.gameObject.SetActiveEx(false);
        StartCoroutine(Open(idx * 1.2f + 0.6f));
    }

    private IEnumerator Open(float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayOpenSkip();
    }

    public void PlayOpenSkip()
    {
        StopAllCoroutines();
        gameObject.SetActiveEx(true);
        Box.SetActiveEx(false);
        Icon.gameObject.SetActiveEx(true);
    }
}
