/*
 * Dialog for a world boss activity that shows the boss, its health, the action point cost, the
 * player's total damage and a grid of rewards. SetActInfo(activityModel) must be called first: it
 * stores the activity, fetches the world boss data model and fills the view from the cached boss
 * info. Defaults are written before anything else, so if no cached info exists only those defaults
 * and the title appear. Buttons open the rank, rule, story and store views, or start the fight
 * through team selection with the cost unit found while filling the view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WorldBossActInfoView : ViewController, ITableViewDataSource
{
    public TableViewController TableView;
    public GameObject ActBtnGroup;
    public UIText TitleText;
    public UIText BossNameText;
    public UIText ApCostText;
    public UIText TotalHurtTip;
    public UIText ActTipText;
    public DBText lvText;
    public DBText hpText;
    public UIImage ActIcon;
    public UIImage BossIcon;
    public UIImage elementIcon;
    public UIImage hpBar;

    protected OperateActivityModel mActModel;
    protected WorldBossActInfo mWorldBossActInfo;
    protected WorldBossActDataModel mWorldBossActDataModel;
    protected EnemyConfig mEnemyConfig;
    protected FullServiceBossConfig mFullServiceBossConfig;
    protected List<CRUnit> mCRUnits = new List<CRUnit>();

    public Vector2 CellSize = new Vector2(120f, 120f);

    protected CRUnit apUnit;
    protected List<CRUnit> fightCost;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.DialogView;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    public void SetActInfo(OperateActivityModel  activityModel)
    {
        this.mActModel = activityModel;
        this.mWorldBossActDataModel = ModelMgr.GetInstance().GetModel<WorldBossActDataModel>();
        SetActInfo();
    }

    protected void SetActInfo()
    {
        SetDefaultInfo();
        // The boss info comes from the data model's cache, not from the activity passed in.
        this.mWorldBossActInfo = this.mWorldBossActDataModel.CacheWorldBossActInfo;

        if (mWorldBossActInfo == null)
        {
            return;
        }

        SetRewardInfo();

        // A finished activity shows the tip text in place of the action buttons.
        this.ActTipText.SetActiveEx(mWorldBossActInfo.IsFinished);
        this.ActBtnGroup.SetActiveEx(!mWorldBossActInfo.IsFinished);

        this.hpText.SetValues(mWorldBossActInfo.leftBlood, mWorldBossActInfo.total_hp);
        // The bar's right anchor is the fraction of health left, so 300 of 1000 fills 0.3 of the
        // width.
        this.hpBar.rectTransform.anchorMax = new Vector2((float)mWorldBossActInfo.leftBlood / (float)mWorldBossActInfo.total_hp, 1f);

        mWorldBossActInfo.SetActIcon(this.ActIcon);
        mWorldBossActInfo.SetBossIcon(this.BossIcon);
        mWorldBossActInfo.SetElementIconAsync(this.elementIcon);

        mEnemyConfig = mWorldBossActInfo.GetEnemy();
        if (mEnemyConfig != null && mEnemyConfig.Info != null)
        {
            BossNameText.SetText(mEnemyConfig.Info.enemy_name);
        }
        // Without a power cost unit, the cost and damage fields keep the zeros set by
        // SetDefaultInfo.
        apUnit = mWorldBossActInfo.GetPowerCostUnit();
        if (apUnit != null)
        {
            ApCostText.SetText(apUnit.num);
            TotalHurtTip.SetText(mWorldBossActInfo.self_hurt);
        }
    }

    protected void SetRewardInfo()
    {
        // Cleared first so that a missing config leaves an empty reward grid.
        mCRUnits.Clear();

        mFullServiceBossConfig = mWorldBossActInfo.GetConfig();

        if (mFullServiceBossConfig == null)
        {
            return;
        }

        // Experience rewards are dropped and duplicates merged by IsEquals. For example, gold,
        // item 5, gold and item 7 become gold, item 5 and item 7.
        mCRUnits = mFullServiceBossConfig.BossReward
            .FindAll(cr => cr.type != CRUnit.Type.exp)
            .Distinct(new CSharpExtensions.ListCompare<CRUnit>(IsEquals))
            .ToList();

        if (mCRUnits == null)
        {
            return;
        }

        TableView.Reload();
    }

    /// <summary>
    /// Rewards match when their types match; items must also share an id, while any other type
    /// counts once whatever its id.
    /// </summary>
    protected bool IsEquals(CRUnit u1, CRUnit u2)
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


    protected void SetDefaultInfo()
    {
        ApCostText.SetText(0);
        TotalHurtTip.SetText(0);

        ActTipText.SetText(TextConfig.Tr(11900049));
        TitleText.SetText(mActModel == null ? string.Empty : mActModel.act_name);

        //去除掉外面的设定
        QuestRequest.BattleEventId = 0;
        QuestRequest.BattleCfg = null;
        BattleHelper.RepeatBattleReward = null;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    public int OnCellCountGet(TableViewController table)
    {
        if (mCRUnits == null)
        {
            return 0;
        }
        return mCRUnits.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        // Cell indices follow the filtered, de-duplicated reward list.
        CommonInfoViewHelper.OpenAssetInfoView(mCRUnits[cell.Index]);
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return CellSize;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as ResourceIcon).SetCrUnit(mCRUnits[cell.Index]);
    }

    public void OnRankBtnClick()
    {
        ViewController.Navigation.OpenViewAsync<WorldBossActRankView>(false);
    }

    public void OnRuleBtnClick()
    {
        if (this.mActModel == null)
        {
            return;
        }

        ViewController.Navigation.OpenViewAsync<CommonActRuleView>(true, delegate(ViewController ret)
        {
            (ret as CommonActRuleView).SetRuleInfo(this.mActModel.act_id);
        });
    }

    public void OnFightBtnClick()
    {
        // An activity that is no longer valid shows a tip instead of opening team selection.
        if (!mActModel.IsValid())
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200095));
            return;
        }
        TeamChooseView.OpenWithWorldBossActivity(apUnit, mWorldBossActInfo.GetBossModel());
    }

    public void OnStoryBtnClick()
    {
        Singleton<OperateActHelper>.GetInstance().JumpActStoryView();
    }

    public void OnStoreBtnClick()
    {
        Singleton<OperateActHelper>.GetInstance().JumpActStoreView(mActModel);
    }
}
