/*
 * Table cell with fields for buff info, name, time and count texts.
 */
using Cysharp.Text;
using TMPro;
using UnityEngine;

public class BattleBuffCell : TableViewCell
{
    public UIText Info;
    public GameObject Nobuff;
    public GameObject Root;
    public UIText Name;
    public UIText TimeText;

    private float duration;
    public UIText Count;

}
