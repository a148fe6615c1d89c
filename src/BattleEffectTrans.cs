using System.Collections;
using UnityEngine;

/// <summary>
/// The full-screen layer of a skill's cut-in: the boss or the role panel shows, then hides on
/// CutOutStart.
/// </summary>
public class BattleEffectTrans : MonoBehaviour
{
    public GameObject BossCutIn;
    public GameObject RoleCutIn;
    /// <summary>Seconds a cut-in panel shows before the skill's effect plays.</summary>
    public float CutInTime = 0.6f;

    public IEnumerator CutInStartBoss()
    {
        BossCutIn.SetActiveEx(true);
        yield return new WaitForSeconds(CutInTime);
    }

    public IEnumerator CutInStartRole(BattleUnit unit)
    {
        RoleCutIn.SetActiveEx(true);
        yield return new WaitForSeconds(CutInTime);
    }

    public void CutOutStart()
    {
        BossCutIn.SetActiveEx(false);
        RoleCutIn.SetActiveEx(false);
    }
}
