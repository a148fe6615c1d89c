using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ScrollRect that reports the end of a drag through onEndnDrag.
/// </summary>
public class VELDEBEXScrollRect : ScrollRect
{
    public class EndDragEvent : UnityEvent<PointerEventData>
    {
    }

    public EndDragEvent onEndnDrag = new EndDragEvent();

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        onEndnDrag.Invoke(eventData);
    }
}
