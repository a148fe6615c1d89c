/*
 * Hosts the friend pages as tabs and refreshes whichever sub-view is selected. Views is indexed by
 * FriendViewPage: a tab change records the page, clears the follow, fans and black batch flags,
 * scales only the chosen view visible and refreshes it through ShowFriendInfos. The __Friend_
 * handlers refresh the current page again. The Follow, UnFollow and UnBlack handlers first clear
 * the batch flags, as closing the view does.
 */
using UnityEngine;

public class FriendView : ViewController
{
    public TabHeader Tabs;
    public ViewController[] Views;

    /// <summary>
    /// Index of the current page, copied from mPageType before each refresh.
    /// </summary>
    protected int mPageIndex;
    protected FriendViewPage mPageType;


    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.NeedCommonView;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.TopLeft;
        }
    }

    public override string ViewNameStr
    {
        get
        {
            return "#$2b3a5e$#";
        }
    }

    protected FriendDataModel mFriendDataModel;
    protected override void Awake()
    {
        base.Awake();
        mFriendDataModel = ModelMgr.GetInstance().GetModel<FriendDataModel>();
    }



    public override void RefreshUI()
    {
        base.RefreshUI();
        ShowFriendInfos();
    }

    protected void ShowFriendInfos()
    {
        mPageIndex = (int)mPageType;
        // A negative page or missing Views array skips the refresh, and so does an index past the
        // end of Views.
        if (mPageIndex < 0 || Views == null)
        {
            return;
        }
        if (mPageIndex < Views.Length)
        {
            Views[mPageIndex].RefreshUI();
        }
    }


    public void OnTabChanged(int index, GameObject page)
    {
        // The tab index is cast straight to FriendViewPage, so the tab order must match the enum
        // order and the Views order.
        mPageType = (FriendViewPage)index;
        mFriendDataModel.FollowBatch = false;
        mFriendDataModel.FansBatch = false;
        mFriendDataModel.BlackBatch = false;

        // Only the selected sub-view stays at full scale, for example index 1 of 3 leaves views 0
        // and 2 hidden.
        for (int i = 0, iMax = Views.Length; i < iMax; i++)
        {
            Views[i].SetScaleEx(i == index);
        }
        ShowFriendInfos();
    }

    public void OnClickSearch()
    {
        Navigation.OpenViewAsync<FriendFindView>(false, null);
    }

    void __Friend_UnFollow()
    {
        mFriendDataModel.FollowBatch = false;
        mFriendDataModel.FansBatch = false;
        mFriendDataModel.BlackBatch = false;
        ShowFriendInfos();
    }

    void __Friend_FansList()
    {
        ShowFriendInfos();
    }

    void __Friend_BlackList()
    {
        ShowFriendInfos();
    }

    void __Friend_SearchByUid()
    {
        ShowFriendInfos();
    }

    void __Friend_Follow()
    {
        mFriendDataModel.FollowBatch = false;
        mFriendDataModel.FansBatch = false;
        mFriendDataModel.BlackBatch = false;
        ShowFriendInfos();
    }

    void __Friend_Black()
    {
        ShowFriendInfos();
    }

    void __Friend_UnBlack()
    {
        mFriendDataModel.FollowBatch = false;
        mFriendDataModel.FansBatch = false;
        mFriendDataModel.BlackBatch = false;
        ShowFriendInfos();
    }

    void __Friend_FollowList()
    {
        ShowFriendInfos();
    }
    
    public void __Friend_View() {
        // Opens the info view for FriendInfoModel.CurrentFriend once it has loaded.
        Navigation.OpenViewAsync<FriendInfoView>(true, (ret) => {
            (ret as FriendInfoView).SetModel(FriendInfoModel.CurrentFriend);
        });
    }
    public void __Friend_ForceFollow()
    {
        ShowFriendInfos();
    }

    public override void OnCloseClick()
    {
        // Leaving the friend screen clears batch selection so it starts fresh next time.
        mFriendDataModel.FollowBatch = false;
        mFriendDataModel.FansBatch = false;
        mFriendDataModel.BlackBatch = false;
        base.OnCloseClick();
    }
}
