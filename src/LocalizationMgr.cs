/// <summary>
/// The game's language: config tables of another language would sit under a prefix folder, and
/// config texts are keys into a language table. Only the tables' own language ships, so there is
/// no prefix and a text is shown as the table holds it.
/// </summary>
public class LocalizationMgr
{
    public static readonly LocalizationMgr I = new LocalizationMgr();

    public string GetConfigPathPrfix()
    {
        return string.Empty;
    }

    public string GetLanguage(string text)
    {
        return text;
    }

    public string GetLanguageSingle(string text)
    {
        return text;
    }
}
