/// <summary>
/// The game's texts by id. Tr formats a text with its arguments; a text the table lacks shows as
/// its id.
/// </summary>
public class TextConfig : ConfigModel<TextConfig>
{
    public int id;
    public string text;

    public static string Tr(int id, params object[] args)
    {
        TextConfig row = Get(id, true);
        if (row == null || row.text == null)
        {
            return id.ToString();
        }
        if (args == null || args.Length == 0)
        {
            return row.text;
        }
        return string.Format(row.text, args);
    }
}
