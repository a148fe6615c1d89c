/*
 * Pulses a tip's canvas group alpha up and back down over Duration seconds, then reports to
 * TextChangedView each frame once time runs out. It also deregisters itself from TextChangedView
 * when destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class ChangeTextAlpha : MonoBehaviour
{
    public UIText Text;
    public CanvasGroup Canvas;
    public RectTransform TipPar;
    public float Duration = 1f;

    private float RestTime;

    void Start()
    {
        RestTime = Duration;
    }

    void OnDestroy()
    {
        TextChangedView.RemoveText(this);
    }

    void Update()
    {
        ChangeAlpha();
    }

    public void ChangeAlpha()
    {
        if (RestTime <= 0)
        {
            // Runs on every frame once RestTime reaches zero or below, for as long as the object
            // stays active.
            TextChangedView.TextChangeAlphaOver(this);
        }
        else
        {
            // The curve is a triangle that peaks at half of Duration. With Duration 1 it gives 0
            // at the start, 1 after 0.2 s, 2.5 at the midpoint and 0 at the end.
            float a = (Duration * 0.5f - Mathf.Abs(RestTime - Duration * 0.5f)) * 5f;
            Canvas.alpha = a;
        }
        RestTime -= Time.deltaTime;
    }

    public void SetText(string text)
    {
        Text.text = text;
    }
}
