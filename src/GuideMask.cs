using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's mask over the screen: four dark panels round the target (Masks 0-3) and the
/// highlighted target rect (Masks[4]), an arrow pointing at it. A click on the target (its Button)
/// counts as the touch the guide waits for.
/// </summary>
public class GuideMask : MonoBehaviour
{
    public RectTransform[] Masks;
    public Transform Arrow;
    /// <summary>
    /// Whether the mask stops clicks outside the target.
    /// </summary>
    public bool Enabled = true;
    /// <summary>
    /// Whether a click on the target also reaches the target.
    /// </summary>
    public bool Post = true;
    /// <summary>
    /// The target is a town building, placed by the tilemap camera.
    /// </summary>
    public bool TilemapCamera;
    public bool TouchSuccessed;
    /// <summary>
    /// The guide to open once the view waited for has opened (0: none).
    /// </summary>
    public int ReadyGuideId;
    public Transform Target;
    private Button mTargetBtn;

    private void Awake()
    {
        if (Masks == null || Masks.Length < 5)
        {
            Masks = new RectTransform[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject go = new GameObject("Mask" + i);
                go.transform.SetParent(transform, false);
                Masks[i] = go.AddComponent<RectTransform>();
            }
        }
    }

    public void SetTarget(Transform target)
    {
        if (mTargetBtn != null)
        {
            mTargetBtn.onClick.RemoveListener(OnTargetClick);
            mTargetBtn = null;
        }
        Target = target;
        if (target == null)
        {
            Masks[4].sizeDelta = Vector2.zero;
            return;
        }
        RectTransform rect = target.GetComponent<RectTransform>();
        if (rect != null)
        {
            Masks[4].sizeDelta = rect.sizeDelta;
            Masks[4].position = rect.position;
        }
        Arrow.position = target.position;
        mTargetBtn = target.GetComponent<Button>();
        if (mTargetBtn != null)
        {
            mTargetBtn.onClick.AddListener(OnTargetClick);
        }
    }

    public void SetArrowVisible(bool visible)
    {
        Arrow.gameObject.SetActiveEx(visible);
    }

    private void OnTargetClick()
    {
        TouchSuccessed = true;
        if (BubbleAVGView.View != null)
        {
            BubbleAVGView.View.OnTouch();
        }
    }
}
