using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marquee: the text runs from the right edge to the left at Speed units a second, then starts
/// again.
/// </summary>
public class RunText : MonoBehaviour
{
    public Text Label;
    public float Speed = 100f;

    private bool mRunning;

    public void BeginRun(string text)
    {
        Label.text = text;
        Label.rectTransform.anchoredPosition = new Vector2(Width(), Label.rectTransform.anchoredPosition.y);
        mRunning = true;
    }

    void Update()
    {
        if (!mRunning)
        {
            return;
        }
        Vector2 pos = Label.rectTransform.anchoredPosition;
        pos.x -= Speed * Time.deltaTime;
        if (pos.x < -Label.preferredWidth)
        {
            pos.x = Width();
        }
        Label.rectTransform.anchoredPosition = pos;
    }

    private float Width()
    {
        return GetComponent<RectTransform>().sizeDelta.x;
    }
}
