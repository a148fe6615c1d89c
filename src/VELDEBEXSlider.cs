using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress bar: a filled image and a text over it.
/// </summary>
public class VELDEBEXSlider : MonoBehaviour
{
    public Image Fill;
    public Text ProgressText;

    public void SetFillAmount(float amount)
    {
        Fill.fillAmount = amount;
    }

    public void SetProgressText(string text)
    {
        ProgressText.text = text;
    }
}
