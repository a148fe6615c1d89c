/*
 * Prosperity ranking dialog with two tabs: tab 0 requests the world ranking and tab 1 the friend
 * ranking. The __town_ handlers take RankInfos from VELDEBEXProsperityDataModel, fill the pinned
 * row for the player and reload the list of fixed-size VELDEBEXProsperityRankItem cells. Tapping a
 * row jumps to that player's town with the TownProsperityToFriendTown state.
 */
using UnityEngine;
using System.Collections.Generic;

public class VELDEBEXProsperityRankView : ViewController, ITableViewDataSource
{
    public VListController ListController;
    public TabControl TabControl;
    
    public UIText VELDEBEXTitleText;
    public UIText VELDEBEXRankText;
    public VELDEBEXProsperityRankItem SelfVELDEBEXProsperityRankItem;
    
    int mTabIndex = 0;
    List<VELDEBEXProsperityInfo> mRankInfos;
    private List<TabControlEntry> mTabEntrys;

    private VELDEBEXProsperityDataModel mVELDEBEXProsperityDataModel;

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    public override ViewQueue MyViewQueue
    {
        get
        {

            return ViewQueue.DialogView;
        }
    }
    public override string ViewNameStr
    {
        get
        {

            return "#$771d0046$#";
        }
    }

    void Start()
    {
        // Set in Start; SetRankInfos and the data handlers read it, so they need Start to have
        // run.
        mVELDEBEXProsperityDataModel = ModelMgr.GetInstance().GetModel<VELDEBEXProsperityDataModel>();

        mTabEntrys = new List<TabControlEntry> {
                            new TabControlEntry(TextConfig.Tr(10300018), null),
                            new TabControlEntry(TextConfig.Tr(10300019), null),
        };
        
        this.TabControl.BindTabs(mTabEntrys);
    }

    public void OnTabChanged(int index, GameObject go)
    {
        mTabIndex = index;
        // The rank-count text shows only on tab 0, but its value from GameConfigConfig is set on
        // every tab change.
        VELDEBEXRankText.enabled = mTabIndex == 0;
        VELDEBEXRankText.SetText(TextConfig.Tr(10102031), ConfigModel<GameConfigConfig>.User.veldebex_grade_rank_num);
        if (mTabIndex == 0)
        {
            VELDEBEXProsperityRequest.GetTownBoomRankWorld();
        }
        else
        {
            VELDEBEXProsperityRequest.GetTownBoomRankFriend();
        }
    }

    protected void SetRankInfos()
    {
        SelfVELDEBEXProsperityRankItem.SetInfo(mVELDEBEXProsperityDataModel.SelfRankInfo);
        mRankInfos = mVELDEBEXProsperityDataModel.RankInfos;
        ListController.Reload();
    }

    void __town_TownBoomRankWorld()
    {
        mRankInfos = mVELDEBEXProsperityDataModel.RankInfos;
        SetRankInfos();
    }

    void __town_TownBoomRankFriend()
    {
        SetRankInfos();
    }

    #region ITableViewDataSource implementation

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        VELDEBEXProsperityInfo info = mRankInfos[cell.Index];
        if (info == null)
        {
            return;
        }

        // The stored relation number is cast to FriendRelation, so JumpToTown's blacklist checks
        // apply; the player's own row leads back to the player's own town.
        VELDEBEXTownHelper.JumpToTown(info.uid, info.nickname, (FriendRelation)info.relation, TownNavigationState.TownProsperityToFriendTown);
    }

    public int OnCellCountGet(TableViewController table)
    {
        // Until a ranking has been loaded, the list has no rows.
        if (mRankInfos == null)
        {
            return 0;
        }
        return mRankInfos.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(650, 125);
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as VELDEBEXProsperityRankItem).SetInfo(mRankInfos[cell.Index]);
    }
    #endregion
}
