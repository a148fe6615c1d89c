using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Button that also reports press and release; a disabled button neither clicks nor presses.
/// </summary>
public class VELDEBEXButton : Button, IPointerDownHandler, IPointerUpHandler
{
    public UnityEvent onPointDown = new UnityEvent();
    public UnityEvent onPointUp = new UnityEvent();

    public void SetEnabled(bool value)
    {
        interactable = value;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (IsActive() && IsInteractable())
        {
            onPointDown.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsActive() && IsInteractable())
        {
            onPointUp.Invoke();
        }
    }
}
