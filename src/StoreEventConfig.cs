/// <summary>
/// An event shop shown as a banner in the shop's activity page.
/// </summary>
public class StoreEventConfig : ConfigModel<StoreEventConfig>
{
    public int store_event_id;
    public string image_url;
}
