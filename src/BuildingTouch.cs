/*
 * Forwards pointer presses on a UI element to its BuildingUnit and tells a tap, a held press and a
 * drag apart. A press starts a 0.5 second timer for the long-touch callback. Releasing or dragging
 * cancels that timer, and a drag also suppresses the release callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PointerEvent : UnityEvent
{

}


public class PointerUpEvent : UnityEvent<float>
{

}

public class BuildingTouch : MonoBehaviour
{
    public BuildingUnit Unit;

    bool _isDrag = false;

    public bool IsTouchIn()
    {
        RectTransform rt = this.GetComponent<RectTransform>();
        Vector2 localPoint = Vector2.zero;
        // Maps the current mouse position into this rect's local space through the tilemap touch
        // camera, then tests it against the rect.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, Input.mousePosition, TilemapInterface.I.TilemapTouch.Camera, out localPoint);
        
        if (rt.rect.Contains(localPoint))
        {
            return true;
        }

        return false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Unit == null)
        {
            return;
        }
        Unit.IsTouchDown = true;
        Unit.OnUpDownPointerDown();
        _isDrag = false;
        // OnPointerLongTouch fires after 0.5 s unless OnPointerUp, OnBeginDrag or OnDrag cancels
        // it first; a release after it has fired still reports a pointer-up.
        Invoke("OnPointerLongTouch", 0.5f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Runs before the null check, so a pending long touch never fires after release.
        CancelInvoke();
        if (Unit == null)
        {
            return;
        }
        Unit.IsTouchDown = false;
        if (!_isDrag)
        {
            Unit.OnUpDownPointerUp();
        }
        _isDrag = false;
    }

    public void OnPointerLongTouch()
    {
        if (Unit == null)
        {
            return;
        }

        Unit.OnUpDownPointerLongTouch();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _isDrag = true;
        CancelInvoke();
    }

    public void OnDrag(PointerEventData eventData)
    {
        _isDrag = true;
        CancelInvoke();
    }
}
