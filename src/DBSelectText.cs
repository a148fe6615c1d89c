/// <summary>
/// Text with several formats; SetValues picks one by index and fills it with the values.
/// </summary>
public class DBSelectText : UIText
{
    public string[] Formats;

    public void SetValues(int select, params object[] values)
    {
        string format = Formats != null && select >= 0 && select < Formats.Length ? Formats[select] : null;
        text = Fill(format, values);
    }

    /// <summary>
    /// An empty format shows the values separated by spaces.
    /// </summary>
    public static string Fill(string format, object[] values)
    {
        if (string.IsNullOrEmpty(format))
        {
            return string.Join(" ", values);
        }
        return string.Format(format, values);
    }
}
