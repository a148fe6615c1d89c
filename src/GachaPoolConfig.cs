using UnityEngine;

public class GachaPoolConfig : ConfigModel<GachaPoolConfig>
{
    //ID
    public int id;

    //卡池ID
    public int pool_id;

    //稀有度
    public int rarity;

    //权重
    public int weight;

    //奖励
    public Reward Reward;
    
}
