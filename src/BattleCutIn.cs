using UnityEngine;

/// <summary>
/// The cut-in stage (Prefabs/Battle/View/CutIn), set 4000 units aside with its own camera; the
/// screen shakes that camera while a cut-in plays.
/// </summary>
public class BattleCutIn : MonoBehaviour
{
    public Camera Camera;
}
