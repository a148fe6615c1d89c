/// <summary>
/// A row of table store_tab; no code reads more than its id.
/// </summary>
public class StoreTabConfig : ConfigModel<StoreTabConfig>
{
    public int id;
}
