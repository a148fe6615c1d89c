/*
 * Builds and shows a list of players that combines search results with recommended players, inside
 * a table the view feeds as its data source. RefreshUI calls ResetData to rebuild mFriendModels
 * from FriendDataModel, then reloads Table, which asks OnCellCountGet, OnCellSizeGet and
 * OnCellUpdate for each row. The leading mSearchCount entries form the search section and the rest
 * are recommendations. FriendSearchIcon cells draw each entry, and OnCellClick either opens the
 * player's own info view or requests another player's info.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class FriendResultView: ViewController ,ITableViewDataSource{
    public TableViewController Table;

    /// <summary>
    /// Search entries come first, then recommendations, with no repeated user_id among the non-null
    /// entries. A single null entry means the search found nobody.
    /// </summary>
    private List<FriendModel> mFriendModels = new List<FriendModel>();

    public Transform AniTrans;

    /// <summary>
    /// Number of leading entries in mFriendModels that belong to the search section: 0 in BySquare
    /// mode, otherwise at least 1 because of the null placeholder.
    /// </summary>
    private int mSearchCount = 0;

    public UIText VELDEBEXTipText;

    public override ViewQueue MyViewQueue {
        get {
            return ViewQueue.DialogView;
        }
    }

    /// <summary>
    /// 辅助界面，与这个界面关联，辅助按钮的显示，以及打开对应的界面
    /// </summary>
    public override AidViewType MyAidType {
        get { return AidViewType.None; }
    }

	protected FriendDataModel mFriendDataModel;
	protected override void Awake ()
	{
        base.Awake();
		mFriendDataModel = ModelMgr.GetInstance ().GetModel<FriendDataModel> ();

        VELDEBEXTipText.SetText(TextConfig.Tr(11200012));
    }
	public override void RefreshUI ()
	{
        base.RefreshUI();
        ResetData();
        // mFriendModels is never null here, and outside BySquare mode it always has at least one
        // entry, so the tip only appears in BySquare mode when no recommendation was added.
        VELDEBEXTipText.enabled = mFriendModels == null || mFriendModels.Count == 0;
        Table.Reload();
	}
    public void ResetData()
    {
        mFriendModels.Clear();
        if (mFriendDataModel.searchType != FriendSearchType.BySquare)
        {
            List<FriendModel> searchList = mFriendDataModel.SearchList;
            mSearchCount = searchList.Count;
			// An empty search still takes one row: the null entry makes the cell show its nobody
			// tip.
			if (mSearchCount < 1) 
			{
                mFriendModels.Add(null);
                mSearchCount = 1;
			}
			else
			{
                for (int i = 0; i < mSearchCount; i++)
                {
                    mFriendModels.Add(searchList[i]);
                }
			}
        }
        else
        {
            mSearchCount = 0;
        }
        // Recommendations are appended only when the search section has fewer than 3 rows, so a
        // search with 3 or more results shows nothing else.
        if (mSearchCount < 3)
        {
            List<FriendModel> recommonds = mFriendDataModel.RecommondList;
            for (int i = 0,iMax = recommonds.Count; i < iMax; i++)
            {
                // Skips any recommendation whose user_id is already listed, including ones added
                // earlier in this loop. For example, search [7] with recommendations [7, 9, 9]
                // gives [7, 9].
                if (!mFriendModels.AnyEx(o => {
                    return o != null && o.user_id == recommonds[i].user_id;
                })) {
                    mFriendModels.Add(recommonds[i]);
                }
            }
        }
    }

    #region table implement

    public Vector2 OnCellSizeGet(TableViewController table, int index) {
        if (index < 0) {
            // A negative index asks for the header. Without a search section it gets the extra
            // height of a big cell: 727 wide, 240 - 162 = 78 high.
            if (mSearchCount == 0) {
				float x = FriendSearchIcon.CellSize.x;
				float y = FriendSearchIcon.BigCellSize.y - FriendSearchIcon.CellSize.y;
                return new Vector2(x, y);
            } else {
                return Vector2.zero;
            }
        }
        // The last search row is big only when recommendations follow it. With mSearchCount 2 and
        // 5 entries, index 1 gets 727x240.
        if (index == mSearchCount - 1 && (mSearchCount != mFriendModels.Count)) {
            return FriendSearchIcon.BigCellSize;
        } else {
            return FriendSearchIcon.CellSize;
        }
    }

    public int OnCellCountGet(TableViewController table) {
        return mFriendModels.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell) {
        FriendModel model = mFriendModels[cell.Index];
        FriendSearchIcon icon = cell as FriendSearchIcon;
		// Only the first recommendation row (index 0 in BySquare mode) shows the refresh control.
		bool needRefresh = cell.Index == mSearchCount;
        icon.SetModel(model, FriendViewPage.LookFor, needRefresh);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell) {
        FriendModel model = mFriendModels[cell.Index];
        // The null placeholder row does nothing when clicked.
        if (model == null) {
            return;
        }
        // Clicking yourself closes this dialog and opens your own info view directly, with no
        // request sent.
        if(model.user_id == PlayerModel.I.user_id){
            OnCloseClick();
            Navigation.OpenViewAsync<FriendInfoView>(true,(ret)=>{
                (ret as FriendInfoView).SetModel(FriendInfoModel.GetSelfModel());
            });
        }
        else{
			FriendRequest.GetFriendInfo(model.user_id);
        }
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell) {
        
    }

    #endregion

    private void __Friend_Follow()
	{
		RefreshUI ();
	}

	private void __Friend_UnFollow()
	{
		RefreshUI ();
	}

    /// <summary>
    /// Closes this dialog together with Navigation.CloseView(2).
    /// </summary>
    public void __Friend_View()
    {
        Navigation.CloseView(2);
        OnCloseClick();
    }
    public void __Friend_Recommend()
    {
        RefreshUI();
    }
    public void OnViewOpenBegan(){
        // Pops the panel to 110% over 0.1 s, then settles it back to 100% over 0.08 s.
        AniTrans.DOScale(Vector3.one * 1.1f, 0.1f).OnComplete(() =>
        {
            AniTrans.DOScale(Vector3.one, 0.08f);
        });
    }
    public void OnViewOpenEnded(){
    }
    public void OnViewCloseBegan(){
    }
    public void OnViewCloseEnded(){
    }
}
