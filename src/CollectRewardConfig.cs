/*
 * Filters reward rows by sub-activity id and keeps only rows whose collect_all_lv is above 0; an
 * id of 0 or less yields an empty list.
 */
using System.Collections.Generic;

public class CollectRewardConfig : ConfigModel<CollectRewardConfig>
{
    public int id;
    public int event_id;
    public int collect_all_lv;
    public Reward Reward;
    public int full_service_boss_id;


    protected static List<CollectRewardConfig> mActCollectRewards = new List<CollectRewardConfig>();
    protected static ItemConfig mTempItem;


    public override void OnCheckLoadEnded()
    {
    }

    public static List<CollectRewardConfig> GetRewardsBySubActID(int subActID)
    {
        // The list is cleared first so that the early return gives an empty result.
        mActCollectRewards.Clear();
        if (subActID <= 0)
        {
            return mActCollectRewards;
        }
        mActCollectRewards = Datas.ConfigListWith(
            (CollectRewardConfig c) => c.event_id == subActID && c.collect_all_lv > 0);
        return mActCollectRewards;
    }

}
