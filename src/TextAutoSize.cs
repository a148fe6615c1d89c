/*
 * Sizes this object around a Text label plus RectOffset padding and hides the object two seconds
 * after each SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAutoSize : MonoBehaviour
{
    public Text label;
    public RectOffset offset;

    private void Awake()
    {
        // The fitter makes the label's height follow its preferred height, while the width stays
        // set by hand.
        var def = label.GetComponent<ContentSizeFitter>();
        if (def == null)
        {
            def = label.gameObject.AddComponent<ContentSizeFitter>();
        }
        def.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
    }

    private void Start()
    {
        SetText(label.text);
    }

    public void SetText(string txt)
    {
        label.text = txt;
        var rt = GetComponent<RectTransform>();
        // Short text is centred and shrinks the box, e.g. a preferred width of 80 with 10+10
        // padding gives 100. Longer text keeps the label's width and is left-aligned.
        if (label.preferredWidth < label.GetComponent<RectTransform>().sizeDelta.x)
        {
            label.alignment = TextAnchor.MiddleCenter;
            rt.sizeDelta = new Vector2(label.preferredWidth + offset.left + offset.right, label.preferredHeight + offset.top + offset.bottom);
        }
        else
        {
            label.alignment = TextAnchor.MiddleLeft;
            rt.sizeDelta = new Vector2(label.GetComponent<RectTransform>().sizeDelta.x + offset.left + offset.right, label.preferredHeight + offset.top + offset.bottom);
        }
        // RectOffset values are ints, so an odd padding difference is truncated when halved.
        label.rectTransform.localPosition = new Vector3((offset.left - offset.right) / 2,(offset.bottom - offset.top) / 2);
        // Each call restarts the two-second Hide timer.
        CancelInvoke();
        Invoke("Hide", 2);
    }

    public void Hide()
    {
        this.SetActiveEx(false);
    }
}
