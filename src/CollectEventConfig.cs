/// <summary>
/// Holds one collection activity row, and its post-load hook does nothing, not even the base call.
/// </summary>
public class CollectEventConfig : ConfigModel<CollectEventConfig>
{

    public int collect_id; //对应活动id
    public int event_id; //子活动id
    public string collect_story;//搜集剧情id


    public override void OnCheckLoadEnded()
    {
    }
}
