using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A page shown by a PageViewController; PageIndex is the page it shows. A click on it calls the
/// view's handler that takes the clicked page.
/// </summary>
public class PageViewCell : MonoBehaviour, IPointerClickHandler
{
    public int PageIndex;

    public void OnPointerClick(PointerEventData eventData)
    {
        UIMessage.SendUpwards(this, null, this);
    }
}
