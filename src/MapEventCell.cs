/*
 * Table cell for one map event. SetMapEvent fills the cell from the event config and the user's
 * MapEventModel for that event id: name, enemy level, cost, clearance tag, a single category tag,
 * a multi-boss countdown and a lock overlay. The info click reuses the long-touch handler.
 */
using UnityEngine;

public class MapEventCell : TableViewCell
{
    public UIText Name;//活动名字
    public UIText Diffuculty;//活动等级
    public UIText Energy;//体力，资金或货币的消耗
    public UIText LockText;
    public GameObject ClearanceTag;
    public GameObject[] Tags;
    public UIImage Detail;
    public UIImage MultyBossDetail;
    public GameObject CdRoot;
    public CoolDown TimeDown;

    private MapEventConfig _config;

    private MapEventModel mMapEventModel;

    public void SetMapEvent(MapEventConfig config)
    {
        _config = config;
        // The user model is looked up by event_id as a string. It supplies isExplored for the
        // clearance tag and CanShow for the lock overlay.
        mMapEventModel = UserModel<MapEventModel, MapEventConfig>.Get(config.event_id.ToString());
        Name.text = config.event_name;
        Diffuculty.SetText(config.enemy_level);
        // An event with no cost unit shows a cost of 0.
        if (config.Cost.Unit == null)
        {
            Energy.text = "0";
        }
        else
        {
            Energy.text = config.Cost.Unit.num.ToString();
        }

        if (ClearanceTag != null)
        {
            // The clearance tag reflects isExplored only when times_refresh_type is 0; any other
            // value always hides it.
            if (_config.times_refresh_type == 0)
            {
                ClearanceTag.SetActiveEx(mMapEventModel.isExplored);
            }
            else
            {
                ClearanceTag.SetActiveEx(false);
            }
        }

        MapExploreConfig exploreConfig = ConfigModel<MapExploreConfig>.Get(config.explore_id);
        MapConfig mapConfig = ConfigModel<MapConfig>.Get(config.map_id);
        for (int i = 0; i < Tags.Length; i++)
        {
            // tag_type is 1-based, so a tag_type of 2 activates Tags[1] and hides the rest. A
            // value of 0, or one above Tags.Length, hides every tag.
            if (config.tag_type - 1 == i)
            {
                Tags[i].SetActiveEx(true);
                continue;
            }
            Tags[i].SetActiveEx(false);
        }

        // Event type 6 is the multi-boss branch. It hides the normal detail image by making it
        // transparent and shows the boss detail instead.
        if (config.event_type == 6)
        {
            Detail.color = Color.clear;
            MultyBossDetail.SetActiveEx(true);
            // The countdown shows only when the player has an entry for this event in MyBossDic
            // and that entry is not finished.
            if (MultyBossUser.MyBossDic.ContainsKey(config.event_id))
            {
                MultyBossModel model = MultyBossUser.MyBossDic[config.event_id];
                if (model.IsFinished)
                {
                    CdRoot.SetActiveEx(false);
                }
                else
                {
                    CdRoot.SetActiveEx(true);
                    MultipleBossConfig cf = ConfigModel<MultipleBossConfig>.Get(model.eventId);
                    // The end time is boss_time plus the creation time, minus the server offset.
                    // For example, 3600 + 1000 - 5 gives 4595.
                    TimeDown.EndTime = cf.boss_time + model.createTime - GameTimeTool.ServerTimeOffset;
                    TimeDown.FinishedText = TextConfig.Tr(11900012);
                }
            }
            else
            {
                CdRoot.SetActiveEx(false);
            }
        }
        else
        {
            Detail.color = Color.white;
            MultyBossDetail.SetActiveEx(false);
            CdRoot.SetActiveEx(false);
        }

        if (LockText != null)
        {
            if (mMapEventModel.CanShow())
            {
                // The overlay is LockText's parent object. It is hidden when CanShow is true;
                // otherwise it shows the unlock condition text.
                LockText.transform.parent.gameObject.SetActiveEx(false);
            }
            else
            {
                LockText.transform.parent.gameObject.SetActiveEx(true);
                LockText.text = mMapEventModel.Config.GetCondText();
            }
        }
    }

    public void OnInfoClick()
    {
        OnLongTouch();//思路一致，所以直接复用的长按处理事件，代替单击处理
       
    }
}
