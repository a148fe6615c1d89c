/// <summary>
/// Text filled from a format with SetValues; the format is Format, or the text the widget was made
/// with, or else the values one after another.
/// </summary>
public class DBText : UIText
{
    public string Format;

    public void SetValues(params object[] values)
    {
        if (Format == null)
        {
            Format = text;
        }
        text = DBSelectText.Fill(Format, values);
    }
}
