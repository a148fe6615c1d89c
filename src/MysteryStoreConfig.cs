/*
 * Holds one mystery shop item: reward, stock, condition, price, currency as raw JSON, weight,
 * description and user levels.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class MysteryStoreConfig : ConfigModel<MysteryStoreConfig>
{
    public int goods_id;
    public string goods_name;
    public Reward Reward;
    public int stock;
    public Condition Conditon;
    public int cost;
    public JsonData currency;
    public int goods_weight;
    public string goods_descriptiom;
    public List<int> UserLv; // 等级筛选

    /// <summary>
    /// Empty, so the base post-load step is skipped for this type.
    /// </summary>
    public override void OnCheckLoadEnded()
    {

    }
}
