/*
 * Holds the fields for a trump skill button and its fill amounts; its update and click methods are
 * empty.
 */
using BattleECS;
using UnityEngine;
using UnityEngine.UI;

public class BattleTrumpUI : MonoBehaviour {
    public int TrumpIndex;
    public UIImage TrumpImage;
    public UIImage TrumpMask;
    public UIImage TrumpElement;
    public Button Btn;

    public bool Enabled = true;

    void Start() {
    }
    public float viewFillAmount;
    public float realFillAmount;
    public static BattleTrumpUI SkillUI;

    public void UpdatePower() {

    }

    public void OnTeamSkillClick() {

    }
}
