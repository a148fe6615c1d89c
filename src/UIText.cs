using UnityEngine.UI;

/// <summary>
/// Text with SetText helpers: a value is shown with ToString, a format is filled with its args.
/// </summary>
public class UIText : Text
{
    public void SetText(string value)
    {
        text = value;
    }

    public void SetText(object value)
    {
        text = value == null ? string.Empty : value.ToString();
    }

    public void SetText(string format, params object[] args)
    {
        text = args == null || args.Length == 0 ? format : string.Format(format, args);
    }
}
