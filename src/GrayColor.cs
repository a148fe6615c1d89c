using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grays the graphics under its object while it exists and is enabled.
/// </summary>
public class GrayColor : MonoBehaviour
{
    void OnEnable()
    {
        SetColor(Color.gray);
    }

    void OnDisable()
    {
        SetColor(Color.white);
    }

    private void SetColor(Color color)
    {
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>(true))
        {
            graphic.color = color;
        }
    }
}
