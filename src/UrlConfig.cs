/// <summary>
/// A row of table url; no code reads more than its id.
/// </summary>
public class UrlConfig : ConfigModel<UrlConfig>
{
    public int id;
}
