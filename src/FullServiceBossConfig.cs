/*
 * Config row for a full-service boss stage: start and linking event ids, battle and enemy ids,
 * entry cost, time limit, waves, attributes, first-clear reward and the dialogue scripts around
 * the fight.
 */
using UnityEngine;
using System;

public class FullServiceBossConfig : ConfigModel<FullServiceBossConfig>
{
    //Full Service BOSS的stage
    public int id;

    //开始事件ID   
    public int world_boss_event_id;

    //开始链接事件ID   
    public int connect_event_id;

    //战斗ID
    public int battle_id;

    //怪物ID
    public int enemy_id;

    //背景文件名
    public string pic_name_bg;

    //消耗金币
    public Cost Cost;

    //时间限制(s)
    public int time_limit;

    //怪物波数
    public int wave;

    //属性
    public CommonAttribute Attribute;

    //首次通过奖励
    public Reward BossReward;
    
    //战斗之前播放的对话
    public string script_begin;

    //战斗之后播放的对话
    public string script_after;
    
    public override void OnCheckLoadEnded()
    {
    }


    /// <summary>
    /// Scans all rows in turn and returns the first whose battle_id matches. Returns null when none
    /// matches or the data is not loaded; if battle ids repeat, the result depends on Datas order.
    /// </summary>
    public static FullServiceBossConfig GetConfigByBattleID(int battle_id)
    {
        if (Datas == null || Datas.Values == null)
            return null;
        foreach (FullServiceBossConfig config in Datas.Values)
        {
            if (config.battle_id == battle_id)
            {
                return config;
            }
        }
        return null;
    }
}
