using UnityEngine;

/// <summary>
/// A building on the town map, told by BuildingTouch of presses, releases and long presses: a
/// press is shown by shrinking it slightly until released.
/// </summary>
public class BuildingUnit : MonoBehaviour
{
    public bool IsTouchDown;

    public void OnUpDownPointerDown()
    {
        transform.localScale = Vector3.one * 0.95f;
    }

    public void OnUpDownPointerUp()
    {
        transform.localScale = Vector3.one;
    }

    public void OnUpDownPointerLongTouch()
    {
        transform.localScale = Vector3.one;
    }
}
