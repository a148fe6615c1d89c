/*
 * Describes one event inside a map's exploration and checks it against player progress. Events
 * chain through prev_event_id. NextEvent scans all event rows for the one whose predecessor is
 * this event. GetCondText reads the player's MapEventModel records for this event and its
 * predecessor to build text listing unmet entry requirements. GetRewardBox shows the extra
 * reward's own icon once the event is explored, and otherwise a chest sprite chosen by
 * extra_rarity.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class MapEventConfig : ConfigModel<MapEventConfig>
{
    public int event_id;
    public int map_id;
    public int index;
    public int explore_id;
    public int time_limit;
    public string event_name;
    public string description;
    public int resource_id;
    public int prev_event_id;
    public string pre_cond_remark;
    public Condition IntoCondition;
    public Condition ViewCondition;
    public int tag_type;
    public int event_type;
    public int is_repeat;
    public Cost Cost;
    public int enemy_level;
    public int extra_rarity;
    public Reward ExtraReward;
    public CommonAttribute Attribute;
    public Reward Reward;
    public string script_begin;
    public string script_after;
    public int battle_id;
    public int challenge_times;
    public int times_refresh_type;
    public int mystery_shop;
    public int event_open;
    public string pic_name_bg;
    public string pic_name_fg;
    public List<int> AdvElement;
    public Reward BossEventTicket;

    /// <summary>
    /// Any positive is_repeat allows fighting this event again.
    /// </summary>
    public bool CanAgainBattle
    {
        get { return is_repeat > 0; }
    }

    public bool RepeatBattle
    {
        // True only for repeatable events whose challenge_times is negative, e.g. is_repeat 1 with
        // challenge_times -1.
        get { return is_repeat > 0 && challenge_times < 0; }
    }

    public MapEventConfig NextEvent()
    {
        // Linear scan over every event. It returns the first row whose prev_event_id matches, so
        // if several share a predecessor, only the one the enumeration reaches first is found.
        foreach (var item in ConfigModel<MapEventConfig>.Datas)
        {
            if (item.Value.prev_event_id == this.event_id)
            {
                return item.Value;
            }
        }

        return null;
    }

    public string GetCondText()
    {
        string result = string.Empty;
        var self = UserModel<MapEventModel, MapEventConfig>.Get(this.event_id.ToString());
        if (prev_event_id > 0)
        {
            var prev = UserModel<MapEventModel, MapEventConfig>.Get(this.prev_event_id.ToString());
            // The predecessor line is added only while the previous event is unexplored;
            // pre_cond_remark is formatted with that event's name.
            if (!prev.isExplored)
            {
                result += string.Format(self.Config.pre_cond_remark, prev.Config.event_name);
            }
        }

        if (!self.Config.IntoCondition.CanEnter())
        {
            // The newline separates the two parts only when both are present, so one unmet
            // requirement gives one line and none gives an empty result.
            if (result != string.Empty)
            {
                result += "\n";
            }
            result += self.Config.IntoCondition.GetConditionDes();
        }
        return result;
    }

    public SpriteInfo GetIcon()
    {
        var resConfig = ResourcesConfig.Get(resource_id);
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageMapIconPath + resConfig.icon);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageMapIconPath + "mapevent_10010101");
        }
        return info;
    }

    public SpriteInfo GetRewardBox()
    {
        var obj = UserModel<MapEventModel, MapEventConfig>.Get(this.event_id.ToString());
        if (obj.isExplored)
        {
            return ExtraReward.Unit.GetIcon();
        }
        string spriteName = string.Empty;
        // extra_rarity 1 to 4 picks the n, r, sr or ssr chest; any other value leaves spriteName
        // empty, with no default chest.
        switch (extra_rarity)
        {
            case 1:
                spriteName = PathInfo.ImageRarityPath + "baoxiang_n";
                break;
            case 2:
                spriteName = PathInfo.ImageRarityPath + "baoxiang_r";
                break;
            case 3:
                spriteName = PathInfo.ImageRarityPath + "baoxiang_sr";
                break;
            case 4:
                spriteName = PathInfo.ImageRarityPath + "baoxiang_ssr";
                break;
        }
        SpriteInfo resultSpriteInfo = Loader.GetSpriteInfo(spriteName);
        return resultSpriteInfo;
    }
}
