using UnityEngine;

/// <summary>
/// Progress bar drawn by a mask whose width is the filled part of the bar's own width.
/// </summary>
public class MaskSlider : MonoBehaviour
{
    public RectTransform Mask;

    public void SetFillAmount(float amount)
    {
        RectTransform bar = GetComponent<RectTransform>();
        Mask.sizeDelta = new Vector2(bar.sizeDelta.x * Mathf.Clamp01(amount), Mask.sizeDelta.y);
    }
}
