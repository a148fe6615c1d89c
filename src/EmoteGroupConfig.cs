/// <summary>
/// Config row for an emote group: an unlock condition and a cost; the post-load hook is empty.
/// </summary>
public class EmoteGroupConfig : ConfigModel<EmoteGroupConfig>
{
    public int id;
    //解锁条件
    public Condition EmoteCondition;
    //是否需要花费，以及花费货币类型
    public Cost EmoteCost;
 
    public override void OnCheckLoadEnded()
    {
    }

  
}
