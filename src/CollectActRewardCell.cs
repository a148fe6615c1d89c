/*
 * Draws one stage of the collect activity's reward list: the stage icon and level, a state text, a
 * claim button, and as many reward icons as there are templates. SetCollectCellInfo stores the
 * stage config, the player's collect data and the activity. It then derives the claim state from
 * IsGather (the stage level is in the claimed list) and IsFinished (the global level has reached
 * the stage level). Clicking the button sends the claim request for this stage and, when the
 * reward model says so, queues the batch reward view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CollectActRewardCell : TableViewCell
{
    /// <summary>
    /// Set on the prefab; it decides whether this cell shows a claim button at all.
    /// </summary>
    public bool CanSelfGather; //--自己是否可领取

    public UIImage Icon;
    public UIText CollectLvText;
    public UIText CollectStateText;
    public VELDEBEXButton CollectBtn;
    public ScrollRect ScrollRect;
    public List<ResourceIcon> ResIconTemplates;

    protected CollectActData mCollectActData;
    protected CollectRewardConfig mCollectReward;
    protected OperateActivityModel mActModel;

    protected Vector2 mScrollRectVec2 = new Vector2(0f, 0f);
    protected List<CRUnit> mCRUnits = new List<CRUnit>();

    /// <summary>
    /// The reward icon templates are created once with the cell, before any data is set.
    /// </summary>
    public override void OnCreate()
    {
        base.OnCreate();
        if (ResIconTemplates != null)
        {
            for (int i = 0, imax = ResIconTemplates.Count; i < imax; i++)
            {
                ResIconTemplates[i].OnCreate();
            }
        }
    }

    public void SetCollectCellInfo(CollectRewardConfig collectReward, CollectActData collectAct,
        OperateActivityModel activityModel)
    {
        SetDefaultInfo();
        mCollectReward = collectReward;
        mCollectActData = collectAct;
        mActModel = activityModel;

        SetBasicInfo();
        SetCollectRewardInfo();
    }

    protected void SetDefaultInfo()
    {
        CollectStateText.SetText(TextConfig.Tr(11900047));
    }

    protected void SetBasicInfo()
    {
        //--设置礼盒资源
        GameImageTool.SetCollectIcon(Icon, mCollectReward == null ? 0 : mCollectReward.collect_all_lv);
        //--设置阶级
        CollectLvText.SetText(TextConfig.Tr(11900046, mCollectReward == null ? 0 : mCollectReward.collect_all_lv)); //--{0}阶
        //--设置状态文本文字
        CollectStateText.SetActiveEx(CanSelfGather ? IsGather : true);
        CollectStateText.SetText(IsFinished ? TextConfig.Tr(11900052) : TextConfig.Tr(11900051));
        //--设置按钮状态,是否已经领取了
        if (IsGather)
        {
            CollectBtn.SetActiveEx(!IsGather);
        }
        else
        {
            CollectBtn.SetActiveEx(CanSelfGather);
            CollectBtn.SetEnabled(IsFinished);
        }
    }

    private void SetCollectRewardInfo()
    {
        if (ResIconTemplates == null)
            return;

        mCRUnits.Clear();
        // Experience units are dropped, and IsEquals is the equality rule passed to Distinct for
        // removing repeats.
        mCRUnits = mCollectReward.Reward
            .FindAll(cr => !(cr.type == CRUnit.Type.exp))
            .Distinct(new CSharpExtensions.ListCompare<CRUnit>(IsEquals)).ToList();
        if (mCRUnits == null)
            return;

        // Templates beyond the number of units are hidden, and units beyond the number of
        // templates are not shown. Index lets the click handler map an icon back to its unit.
        for (int i = 0, imax = ResIconTemplates.Count; i < imax; i++)
        {
            if (i < mCRUnits.Count)
            {
                ResIconTemplates[i].Index = i;
                ResIconTemplates[i].SetActiveEx(true);
                ResIconTemplates[i].SetCrUnit(mCRUnits[i], true, false);
            }
            else
            {
                ResIconTemplates[i].SetActiveEx(false);
            }
        }
    }

    protected bool IsGather
    {
        get
        {
            if (mCollectActData == null || mCollectActData.reward == null || mCollectReward == null)
                return false;
            return mCollectActData.reward.Contains(mCollectReward.collect_all_lv);
        }
    }

    protected bool IsFinished
    {
        get
        {
            if (mCollectActData == null || mCollectReward == null)
                return false;
            return mCollectActData.global_level >= mCollectReward.collect_all_lv;
        }
    }

    /// <summary>
    /// Units of the same type count as equal, except items, which must also share an id. Two gold
    /// units are equal; items 5 and 6 are not.
    /// </summary>
    private bool IsEquals(CRUnit u1, CRUnit u2)
    {
        if (u1.type == u2.type)
        {
            if (u1.type == CRUnit.Type.item)
            {
                return u1.id == u2.id;
            }
            return true;
        }
        return false;
    }

    //--点击道具触发的回调
    private void OnClickResourceIcon(object data)
    {
        var ri = data as ResourceIcon;
        if (ri == null)
            return;
        var item = mCRUnits[ri.Index];
        if (item == null)
            return;
        CommonInfoViewHelper.OpenAssetInfoView(item);
    }

    #region Button CallBack

    //--领取阶段奖励
    public void OnGatherClick()
    {
        if(mActModel == null || mCollectReward == null)
            return;
        // Reward data is reset before the request, and NeedShow is read in the request's callback
        // to decide whether the batch reward list is queued.
        RewardModel.ResetData();
        CollectActRequest.Reward(mActModel.act_id, mCollectReward.collect_all_lv, () =>
        {
            if (RewardModel.NeedShow)
            {
                ViewSequence.I.AddView<BatchRewardListView>();
            }
        });
    }

    #endregion
}
