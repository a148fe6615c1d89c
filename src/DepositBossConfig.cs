/*
 * Holds one boss stage row read through ConfigModel: the event that starts it, unlock level,
 * battle and enemy ids, entry cost, time limit, waves, attributes, rewards and the dialogue before
 * and after the fight. OnCheckLoadEnded is overridden with an empty body, so no work is done after
 * loading.
 */
using UnityEngine;
using System;

public class DepositBossConfig : ConfigModel<DepositBossConfig>
{
    public int id;

    //开始事件ID   
    public int deposit_event_id;

    //解锁条件
    public int deposit_all_lv;

    //关卡奖励
    public Reward Reward;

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

    public string deposit_story;

    public override void OnCheckLoadEnded()
    {
    }
}
