/*
 * A two-button toggle where only one button is shown: clicking the visible one swaps them and
 * reports the new selected state through OnClick. SetEnabled greys both images and, through this
 * component's enabled flag, turns both buttons' interactivity on or off.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SwitchButton : MonoBehaviour
{
    [System.Serializable]
    public class SwitchEvent : UnityEvent<bool>
    {
    }

    public Button Normal;
    public Button Selected;

    public SwitchEvent OnClick = new SwitchEvent();

    /// <summary>
    /// Clicking Normal means the switch becomes selected, so true is reported after the swap.
    /// </summary>
    public void OnNormalClick()
    {
        Selected.gameObject.SetActiveEx(true);
        Normal.gameObject.SetActiveEx(false);

        OnClick.Invoke(true);
    }

    public void OnSelectedClick()
    {
        Selected.gameObject.SetActiveEx(false);
        Normal.gameObject.SetActiveEx(true);

        OnClick.Invoke(false);
    }

    public void SetEnabled(bool v)
    {
        // Changing enabled runs OnEnable or OnDisable, which switch the two Button components.
        enabled = v;

        if (!v)
        {
            Normal.image.color = Color.gray;
            Selected.image.color = Color.gray;
        }
        else
        {
            Normal.image.color = Color.white;
            Selected.image.color = Color.white;
        }
    }

    public void OnEnable()
    {
        Selected.enabled = true;
        Normal.enabled = true;
    }

    public void OnDisable()
    {
        Selected.enabled = false;
        Normal.enabled = false;
    }
}
