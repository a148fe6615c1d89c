/*
 * Animates a RectTransform's sizeDelta toward a target size over a set time. ChangeSize arms the
 * animation by enabling the component, and Update steps it each frame, sending "UpdateRectSize" to
 * ancestors. When the time runs out, Update snaps to the target, disables itself and sends
 * "UpdateRectSizeOver". The static overload attaches a new instance and starts it.
 */
using DG.Tweening;
using UnityEngine;

public class ChangeRectSize : MonoBehaviour
{
    private RectTransform Rect;
    private Vector2 EndSize;
    private Vector2 CurrentSize;
    private float Duration;
    private float LerpScale;

    void Awake()
    {
        Rect = GetComponent<RectTransform>();
    }

    public void ChangeSize(Vector2 endSize, float duration)
    {
        if (Rect == null)
        {
            Utils.LogError(this.name + "非界面UI");
            enabled = false;
            return;
        }

        enabled = true;
        EndSize = endSize;
        Duration = duration;
        CurrentSize = Rect.sizeDelta;
        // Update uses 1 - LerpScale * Duration as the lerp factor, which climbs from 0 toward 1 as
        // the remaining time falls.
        LerpScale = 1 / duration;
    }

    public void SetPivot()
    {
        // topY is the rect's top edge, found by adding the part of the height above the pivot.
        // Example: y 100, height 200, pivot 0.5 give a top of 200. With EndSize.y 300 the bottom
        // is -100, which is at least -375, so the pivot moves to the top and the rect grows
        // downward.
        float topY = Rect.anchoredPosition.y + Rect.sizeDelta.y * (1 - Rect.pivot.y);
        float bottomY = topY - EndSize.y;
        if (bottomY >= -375f)
            Rect.pivot = new Vector2(0.5f, 1);
        else if (topY <= 375f)
            Rect.pivot = new Vector2(0.5f, 0);
        else
            Rect.pivot = new Vector2(0.5f, 0);
    }

    public void Update()
    {
        Duration -= Time.deltaTime;
        if (Duration <= 0)
        {
            enabled = false;
            CurrentSize = EndSize;
            Rect.sizeDelta = CurrentSize;
            SendMessageUpwards("UpdateRectSizeOver");
            return;
        }

        // The lerp starts from the size already reached, so each step closes part of the remaining
        // gap. Example: with duration 1 and 0.5 s left, the factor is 0.5.
        CurrentSize = Vector2.Lerp(CurrentSize, EndSize, 1 - LerpScale * Duration);
        Rect.sizeDelta = CurrentSize;
        SendMessageUpwards("UpdateRectSize");
    }

    public static void ChangeSize(RectTransform rect, Vector2 endSize, float duration)
    {
        // A new component is added on every call, even if one already exists on the object.
        ChangeRectSize cs = rect.gameObject.AddComponent<ChangeRectSize>();
        cs.ChangeSize(endSize, duration);
    }

    public void SetRectSize(Vector2 size)
    {
        Rect.sizeDelta = size;
        CurrentSize = size;
    }

    public Vector2 GetCurrentSize()
    {
        return CurrentSize;
    }
}
