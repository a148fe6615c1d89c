/*
 * Friend list dialog: Start requests the friend list, and RefreshUI plus the two handlers rebuild
 * the rows from FriendDataModel.Follows. Each rebuild sorts the friends, scrolls to the user whose
 * town is shown if that is someone else, shows the empty-list text when there are none, and
 * reloads the table. Tapping a row jumps to that friend's town through VELDEBEXTownHelper.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class VELDEBEXFriendView : ViewController, ITableViewDataSource
{
    public VListController Table;
    
    public VELDEBEXButton VELDEBEXMoreButton;

    public UIText VELDEBEXText;
    
    List<FriendModel> mFriendModels = new List<FriendModel>();
    private FriendModel mFriendModel;

    protected FriendDataModel mFriendDataModel;

    private bool isextended = true;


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

    protected override void Awake()
    {
        base.Awake();
        mFriendDataModel = ModelMgr.GetInstance().GetModel<FriendDataModel>();
    }

    void Start()
    {
        FriendRequest.GetVELDEBEXFriendList();
    }

    public override void RefreshUI()
    {
        SetFriendInfos();
    }
    
    void __Friend_Follow()
    {
        SetFriendInfos();
    }

    public void __Friend_FollowList()
    {
        SetFriendInfos();
    }

    protected void SetFriendInfos()
    {
        SetModels();
        // Skipped for the player's own town and for a uid of 0; FindIndex gives -1 when that user
        // is not in the list, and that value goes to MoveToIndex unchanged.
        if (PlayerModel.I.user_id != TownModel.User.uid && TownModel.User.uid != 0)
        {
            var index = mFriendModels.FindIndex(p => p.user_id == TownModel.User.uid);
            Table.MoveToIndex(index);
        }


        VELDEBEXText.SetActiveEx(mFriendModels.Count == 0);

        Table.Reload();
    }


    private void SetModels()
    {
        mFriendModels.Clear();
        // Copies the follow entries and orders them with FriendModel.Sort, so cell indexes refer
        // to this sorted list.
        foreach (var item in mFriendDataModel.Follows)
        {
            mFriendModels.Add(item.Value);
        }

        mFriendModels.Sort(FriendModel.Sort);
    }

    public void OnClickSearch()
    {
        Navigation.OpenViewAsync<FriendFindView>(false);
    }

    public void OnClickMoreInfo()
    {
        // isextended starts true, so the first click slides to x = -300 and the next slides back
        // to 0; MoveOver flips the button by 180 degrees after each 0.2 s tween.
        float x = 0;
        if (isextended)
        {
            x = -300;
        }
        transform.DOLocalMoveX(x, 0.2f, false).onComplete = MoveOver;

        isextended = !isextended;
    }

    public void MoveOver()
    {
        VELDEBEXMoreButton.transform.Rotate(Vector3.back * 180);
    }

    #region ITableViewDataSource implementation

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        // All rows share one size, the smaller one while a friend's town is shown.
        return TownModel.User.IsFriendTown ? VELDEBEXFriendItem.SmallCellSize : VELDEBEXFriendItem.BigCellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
        return mFriendModels.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        mFriendModel = mFriendModels[cell.Index];
        (cell as VELDEBEXFriendItem).SetModel(mFriendModel);

        // Marks the row of the user whose town is currently shown.
        if (TownModel.User.uid == mFriendModel.user_id)
        {
            (cell as VELDEBEXFriendItem).SetSelected(true);
        }
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        mFriendModel = mFriendModels[cell.Index];
        if (mFriendModel == null)
            return;

        var state = TownNavigationState.None;
        // From a non-friend town the state is TownToFriendTown, which makes JumpToTown cache the
        // player's buildings if it differs from the stored state; from a friend town the stored
        // state is passed back, so that caching step is skipped.
        if (!TownModel.User.IsFriendTown)
        {
            state = TownNavigationState.TownToFriendTown;
        }
        else
        {
            state = VELDEBEXTownHelper.NavigationState;
        }

        VELDEBEXTownHelper.JumpToTown(mFriendModel.user_id, mFriendModel.nickname, mFriendModel.Relation, state);
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {

    }

    #endregion
}
