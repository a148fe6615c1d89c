/*
 * Describes one gacha draw action: its costs, pool ids, draw limit, ratios and button images. The
 * cost helpers share one priority: if the initial cost Cost0 is set and the player holds enough
 * for one draw, Cost0 is used; otherwise the regular Cost applies when it is set.
 * GetGachaButtonIcon, GetCost and GetCostUnit each repeat this rule, so a change to it must be
 * made in all three.
 */
using System.Linq;
using LitJson;
using UnityEngine;

public partial class GachaActionConfig : ConfigModel<GachaActionConfig>
{
    //类型(抽卡定义)
    public int id;

    //抽卡行为ID
    public int action_id;

    //抽卡行为名称
    public string action_name;

    //类型
    public int type;

    //开始记录组
    public int group_id;

    //初始花费道具
    public Cost Cost0;

    //花费
    public Cost Cost;

    //抽卡池ID
    public JsonData pool_ids;

    //限制抽卡次数
    public int max_action_num;

    //类型
    public int num_refresh_type;

    //额外增加SSR概率
    public int use_ssr_extra_ratio;

    //概率
    public JsonData ratio;

    //抽卡按钮
    public string gacha_button_show01;

    //抽卡按钮
    public string gacha_button_show02;

    //抽卡按钮
    public string gacha_button_show03;

    //活动奖励
    public Reward Reward;

    //文字
    public int text_tip;

    /// <summary>
    /// -1 marks the pool count as not yet computed.
    /// </summary>
    private int poolNum = -1;
    

    public SpriteInfo GetButtonIcon1()
    {
        return Loader.GetSpriteInfo(PathInfo.ImageLotteryPath + gacha_button_show01);
    }

    public SpriteInfo GetButtonIcon2()
    {
        return Loader.GetSpriteInfo(PathInfo.ImageLotteryPath + gacha_button_show02);
    }

    public SpriteInfo GetButtonIcon3()
    {
        return Loader.GetSpriteInfo(PathInfo.ImageLotteryPath + gacha_button_show03);
    }

    public int GetPoolNum()
    {
        if (poolNum > -1)
        {
            return poolNum;
        }
        // Counts the pool_ids entries once and caches the result; later changes to pool_ids are
        // not picked up.
        return poolNum = pool_ids.ToArray().Count();
    }
    
    public SpriteInfo GetGachaButtonIcon()
    {
        // Button 1 when the initial cost is affordable, button 2 when a regular cost is set, and
        // button 1 again when neither applies.
        if (Cost0.Count > 0 && Cost0.HaveEnough(1))
        {
            return GetButtonIcon1();
        }
        else if (Cost.Count > 0)
        {
            return GetButtonIcon2();
        }
        return GetButtonIcon1();
    }

    public int GetCost()
    {
        // Returns 2 when the initial cost applies, 1 when the regular cost's unit can be bought or
        // enough is held for one draw, and 0 otherwise.
        if (Cost0.Count > 0 && Cost0.HaveEnough(1))
        {
            return 2;
        }
        else if (Cost.Count > 0)
        {
            if (Cost.Unit.CanBuy())
            {
                return 1;
            }
            else if (Cost.HaveEnough(1))
            {
                return 1;
            }
        }
        return 0;
    }

    public CRUnit GetCostUnit()
    {
        if (Cost0.Count > 0 && Cost0.HaveEnough(1))
        {
            return Cost0.Unit;
        }
        else if (Cost.Count > 0)
        {
            return Cost.Unit;
        }
        // Null when neither cost is usable, so callers must check for null.
        return null;
    }

    public static GachaActionConfig GetAction(int action_id)
    {
        var ds = Datas.GetEnumerator();
        while (ds.MoveNext())
        {
            // Returns the first row in Datas order with this action_id and type 1; rows of other
            // types are never returned.
            if (ds.Current.Value.action_id == action_id && ds.Current.Value.type == 1)
            {
                return ds.Current.Value;
            }
        }
        return null;
    }
}
