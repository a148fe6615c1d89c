using UnityEngine;

/// <summary>
/// A story-style text box: text pushed in is added to what it shows.
/// </summary>
public class Dialog : MonoBehaviour
{
    public UIText Content;

    public void ClearText()
    {
        Content.text = string.Empty;
    }

    public void PushText(string text)
    {
        Content.text += text;
    }
}
