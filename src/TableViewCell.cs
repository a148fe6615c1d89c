/*
 * Base component for pooled list cells; it holds the data index, the RectTransform and the owning
 * controller. Clicks and long touches go to the handler set by ResetAction if there is one.
 * Otherwise they go to the controller's View as an ITableViewDataSource, or, with no controller,
 * to a SendMessageUpwards call whose name is built from the runtime type.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TableViewCell : MonoBehaviour
{
    public int Index;
    [HideInInspector]
    public bool ignoreBtnAudio = false;
    [HideInInspector] public RectTransform rectTransform;
    [HideInInspector] public TableViewController tableViewController;

    private UnityAction clickAction;
    private UnityAction lonTouchedAction;

    /// <summary>
    /// Called by TableViewController just after instantiation; it fills rectTransform only when it
    /// has not been assigned.
    /// </summary>
    public virtual void OnCreate()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// Each parameter defaults to null, so a call that omits one clears that handler.
    /// </summary>
    public virtual void ResetAction(UnityAction click = null, UnityAction longTouched = null)
    {
        clickAction = click;
        lonTouchedAction = longTouched;
    }

    public void Resize(float w, float h)
    {
        rectTransform.sizeDelta = new Vector2(w, h);
    }

    /// <summary>
    /// With no action and no controller, a subclass named ItemCell sends "OnClickItemCell" upward
    /// with itself; a missing receiver is not an error.
    /// </summary>
    public virtual void OnCellClick()
    {
        if (clickAction != null)
        {
            clickAction();
        }
        else if (tableViewController != null)
        {
            (tableViewController.View as ITableViewDataSource).OnCellClick(tableViewController, this);
        }
        else
            SendMessageUpwards("OnClick" + GetType().ToString(), this, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void OnLongTouch()
    {
        if (lonTouchedAction != null)
        {
            lonTouchedAction();
        }
        else if (tableViewController != null)
        {
            (tableViewController.View as ITableViewDataSource).OnCellLongTouch(tableViewController, this);
        }
        else
            SendMessageUpwards("OnLongTouch" + GetType().ToString(), this, SendMessageOptions.DontRequireReceiver);
    }
}
