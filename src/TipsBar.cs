using UnityEngine;

/// <summary>
/// Bar on the home screen where success tips appear.
/// </summary>
public class TipsBar : MonoBehaviour
{
}
