/*
 * Banner carousel for operation activities. A page view shows one banner per config and
 * auto-advances every ten seconds when there are at least two. On click it either opens the linked
 * activity's view or follows the banner's jump unit. SetConfig resets the carousel to page 0 and
 * restarts the timer. Update, OnPageChange and OnClickActivity take the config path, while a
 * parallel set of model-based methods works from an OperateActivityModel list. openFrom, stored by
 * SetConfig, is passed to the boss and world boss views and decides whether quest entry resets the
 * last map id.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Records where the activity page was opened from; None makes quest entry reset the last map id.
/// </summary>
public enum OperateActJumpFrom
{
    None,
    MainCity,
    Home,
    Quest,
}

public class OperateActivityPage : MonoBehaviour
{
    public PageViewController Page;
    public VELDEBEXButton LeftBtn;
    public VELDEBEXButton RightBtn;

    OperateActJumpFrom openFrom;
    List<ActivityBannerConfig> activityBannerConfigs;
    List<OperateActivityModel> _activities;

    SpriteInfo defaultSprite;

    void Awake()
    {
        // The fallback banner image is taken from the first UIImage in the page prefab, before any
        // banner replaces it.
        defaultSprite = Page.PagePrefab.GetComponentInChildren<UIImage>().spriteInfo;
    }

    public void SetConfig(List<ActivityBannerConfig> cfgs, OperateActJumpFrom from)
    {
        // Calls on an inactive object are ignored entirely, leaving the previous data in place.
        if (!gameObject.activeSelf)
            return;
        openFrom = from;
        activityBannerConfigs = cfgs;
        // Arrows and looping appear only with two or more banners; a single banner stays static.
        LeftBtn.SetActiveEx(activityBannerConfigs.Count > 1);
        RightBtn.SetActiveEx(activityBannerConfigs.Count > 1);
        Page.PageLoop = activityBannerConfigs.Count > 1;
        Page.PageCount = activityBannerConfigs.Count;
        Page.PageIndex = 0;
        Page.Reload();
        // -1 marks the timer as unstarted; the next Update stores the current time as its start.
        currTime = -1;
    }

    public void SetModel(List<OperateActivityModel> models)
    {
        if (!gameObject.activeSelf)
            return;
        _activities = models;
        LeftBtn.SetActiveEx(_activities.Count > 1);
        RightBtn.SetActiveEx(_activities.Count > 1);
        Page.PageLoop = _activities.Count > 1;
        Page.PageCount = _activities.Count;
        Page.PageIndex = 0;
        Page.Reload();
        currTime = -1;
    }

    float intervalTime = 10f;
    float currTime = -1;
    void Update()
    {
        UpdateByConfig();
    }

    void UpdateByModel()
    {
        if (_activities.Count < 2)
            return;
        if (currTime == -1)
            currTime = Time.time;
        if (Time.time - currTime > intervalTime)
        {
            currTime = Time.time;
            OnClickRightBtn();
        }
    }

    void UpdateByConfig()
    {
        if (activityBannerConfigs == null || activityBannerConfigs.Count < 2)
            return;
        if (currTime == -1)
            currTime = Time.time;
        // Advances once more than intervalTime seconds have passed. For example, a timer started
        // at 3.0 advances on the first frame after 13.0, then restarts from that frame.
        if (Time.time - currTime > intervalTime)
        {
            currTime = Time.time;
            OnClickRightBtn();
        }
    }

    public void OnClickLeftBtn()
    {
        Page.MovePage(false);
    }
    public void OnClickRightBtn()
    {
        Page.MovePage(true);
    }
    public void OnPageChange(PageViewCell cell, int index)
    {
        UpdatePageByConfig(cell, index);
    }

    void UpdatePageByModel(PageViewCell cell, int index)
    {
        if (_activities == null)
            return;
        var text = cell.GetComponentInChildren<UIText>();
        var icon = cell.GetComponentInChildren<UIImage>();
        var act = _activities[index];
        // Model pages show the activity name followed by its id.
        text.text = act.act_name + "   ActID:" + act.act_id;
        var sprite = act.GetIcon();
        if (sprite != null)
        {
            icon.spriteInfo = sprite;
        }
        else
        {
            icon.spriteInfo = defaultSprite;
        }
    }

    void UpdatePageByConfig(PageViewCell cell, int index)
    {
        if (activityBannerConfigs == null)
            return;
        var text = cell.GetComponentInChildren<UIText>();
        var icon = cell.GetComponentInChildren<UIImage>();
        var banner = activityBannerConfigs[index];
        // A banner without an icon falls back to the prefab's sprite, so a reused cell doesn't
        // keep the previous banner's image.
        var sprite = banner.GetIcon();
        if (sprite != null)
        {
            icon.spriteInfo = sprite;
        }
        else
        {
            icon.spriteInfo = defaultSprite;
        }
    }

    public void OnPageChangeComplate()
    {
        // Any completed page change, manual or automatic, restarts the ten-second countdown.
        currTime = Time.time;
    }

    public void OnClickActivity(PageViewCell cell)
    {
        OnClickByConfig(cell);
    }

    void OnClickByModel(PageViewCell cell)
    {
        // On the model path, an invalid activity shows a localized notice instead of opening
        // anything.
        var act = _activities[cell.PageIndex];
        if (act.IsValid())
        {
            ModelMgr.GetInstance().GetModel<OperateActivityData>().currAct = act;
            switch ((OperateActivityData.ActType) act.type)
            {
                case OperateActivityData.ActType.Boss:
                {
                    BossActivityRequest.BossActInfo(act.act_id, () =>
                    {
                        ViewController.Navigation.OpenViewAsync<BossActivityEntryView>(false, ret =>
                        {
                            BossActivityModel.SetOpenFrom(openFrom);
                            (ret as BossActivityEntryView).SetModel(act);
                        });
                    }, true);
                    break;
                }
                case OperateActivityData.ActType.Quest:
                {
                    if (openFrom == OperateActJumpFrom.None)
                    {
                        QuestViewHelper.last_map_id = -1;
                    }
                    QuestView.OpenView(act.map_id);
                    break;
                }
            }
        }
        else
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200095));
        }
    }

    void OnClickByConfig(PageViewCell cell)
    {
        // Invalid banners ignore the click silently; a failed entry condition shows the
        // condition's description instead.
        var banner = activityBannerConfigs[cell.PageIndex];
        if (!banner.IsValid())
            return;
        if (!banner.Condition.CanEnter())
        {
            TextChangedView.AddChangedAndShow(banner.Condition.GetConditionDes());
            return;
        }

        var cfg = banner;
        // With no jump unit the banner opens its activity by event id; otherwise navigation
        // follows the jump unit.
        if (cfg.Jump.Unit == null)
        {
            var act = ModelMgr.GetInstance().GetModel<OperateActivityData>().GetActivityById(cfg.event_id, true);
            if (act != null)
            {
                ModelMgr.GetInstance().GetModel<OperateActivityData>().currAct = act;
                // currAct is set before the switch, so it changes even for activity types with no
                // case here.
                switch ((OperateActivityData.ActType) act.type)
                {
                    case OperateActivityData.ActType.Boss:
                    {
                        // Boss, collect and world boss views open only in the callback passed to
                        // their info request.
                        BossActivityRequest.BossActInfo(act.act_id, () =>
                        {
                            ViewController.Navigation.OpenViewAsync<BossActivityEntryView>(false, ret =>
                            {
                                BossActivityModel.SetOpenFrom(openFrom);
                                (ret as BossActivityEntryView).SetModel(act);
                            });
                        }, true);
                        break;
                    }
                    case OperateActivityData.ActType.Quest:
                    {
                        // Opening from None clears the remembered quest map before QuestView
                        // opens.
                        if (openFrom == OperateActJumpFrom.None)
                        {
                            QuestViewHelper.last_map_id = -1;
                        }
                        QuestView.OpenView(act.map_id);
                        break;
                    }
                    case OperateActivityData.ActType.Collect:
                    {
                        CollectActRequest.CollectActInfo(act.act_id, () =>
                        {
                            ViewController.Navigation.OpenViewAsync<CollectActInfoView>(false, ret =>
                            {
                                (ret as CollectActInfoView).SetActInfo(act);
                            });
                        });
                        break;
                    }
                    case OperateActivityData.ActType.WorldBoss:
                    {
                        WorldBossActRequest.ActInfo(act.act_id, () =>
                        {
                            ViewController.Navigation.OpenViewAsync<WorldBossActInfoView>(false, ret =>
                            {
                                ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().SetOpenFrom(openFrom);
                                (ret as WorldBossActInfoView).SetActInfo(act);
                            });
                        }, true);
                        break;
                    }
                }
            }
            else
            {
                Utils.LogError($"运营活动 act_id: {cfg.event_id} 不存在！");
            }
        }
        else
        {
            bool closeResModule = true;
            JumpUnit jumpUnit = cfg.Jump.Unit;
            // The last jump value decides closeResModule: ["3", "false"] gives false, while ["3"]
            // or an empty list keeps true, because unparseable text falls back to true.
            if (jumpUnit.values.Count > 0)
            {
                int index = jumpUnit.values.Count - 1;
                if (!bool.TryParse(jumpUnit.values[index], out closeResModule))
                {
                    closeResModule = true;
                }
            }
            NavigateController.JumpTo(jumpUnit, closeResModule);
        }
    }
}
