/*
 * Draws one player row in the friend lists and turns its confirm button into a follow, unfollow or
 * unblack request. SetModel receives the player model and the page it appears on. It switches
 * between the info block and the nobody tip, fills in the texts and helper icon, picks the button
 * label and sets the relation badge. It also stores _model and PageIndex, which the click handlers
 * read later. OnClickConfirm dispatches on PageIndex. On batch-enabled pages (the Concerned, Fans
 * and Black handlers) the click goes to OnCellClick instead of sending a request while the
 * matching batch flag is set. Follow requests are refused with a message once FollowCount reaches
 * FollowMaxNum.
 */
using UnityEngine;

public class FriendSearchIcon : TableViewCell {
    public UIImage TrumpIcon;
    public UIImage RoleIcon;
    public UIText PlayerName;
    public UIText PlayerLevel;
    public UIText LoginTime;
    public UIText PersonalizedSignature;
    public UIImage FriengType;
    public UIImage FriendDes;
    public UIText  ConfirmText;
    public VELDEBEXButton ConfirmBtn;
	/// <summary>
	/// Height of a row that carries the refresh control. FriendResultView also uses it to size its
	/// header.
	/// </summary>
	public static Vector2 BigCellSize = new Vector2(727f,240f);
    public GameObject InfoGo;
    public GameObject RefreshGo;
    public GameObject NoBodyTip;
    public FriendViewPage PageIndex;

	FriendModel _model;

	/// <summary>
	/// Normal row size. It is a new value on every read, unlike the mutable BigCellSize field.
	/// </summary>
	public static Vector2 CellSize
	{
		get{
			return new Vector2 (727, 162);
		}
	}

    protected FriendDataModel mFriendDataModel;

    protected void Awake() {
        mFriendDataModel = ModelMgr.GetInstance().GetModel<FriendDataModel>();
    }

    public void SetModel(FriendModel model, FriendViewPage page,bool needRefresh) {
        // Compares with activeSelf first so SetActiveEx runs only when the state changes. The same
        // pattern repeats for InfoGo and NoBodyTip.
        if (RefreshGo.activeSelf != needRefresh)
        {
            RefreshGo.SetActiveEx(needRefresh);
        }
        // A null model shows only the nobody tip and returns before _model and PageIndex are
        // assigned.
        if (model == null)
        {
            if (InfoGo.activeSelf)
            {
                InfoGo.SetActiveEx(false);
            }
            if (!NoBodyTip.activeSelf)
            {
                NoBodyTip.SetActiveEx(true);
            }
            return;
        }
        if (!InfoGo.activeSelf)
        {
            InfoGo.SetActiveEx(true);
        }
        if (NoBodyTip.activeSelf)
        {
            NoBodyTip.SetActiveEx(false);
        }
		_model = model;
        PageIndex = page;
        SetHelper(model.Helper);  
		PlayerName.text = model.nickname;
		PlayerLevel.text = TextConfig.Tr (10000005) + model.level;
        LoginTime.text = GameTimeTool.GetLoginTime(model.last_logintime);
        if (PersonalizedSignature != null)
        {
			PersonalizedSignature.text = model.summary;
        }
        // Index into FriendStringConst.FriendTexts for the button label. Concerned uses 1, Black
        // uses 2, Fans uses 1 only for mutual follows, and LookFor uses 1 when you already follow
        // the player (All or Follow), otherwise 0.
        int index = 0;
        switch (PageIndex)
		{
		case FriendViewPage.Concerned:
                index = 1;
			break;
		case FriendViewPage.Fans:
			if (model.Relation == FriendRelation.All)
			{
                index = 1;
			}
			else
			{
                index = 0;
			}
			break;
		case FriendViewPage.Black:
                index = 2;
			break;
        case FriendViewPage.LookFor:
            if (model.Relation == FriendRelation.All || model.Relation == FriendRelation.Follow)
            {
                index = 1;
            }
            else
            {
                index = 0;
            }
            break;
		default:
			break;
		}
        ConfirmText.text = FriendStringConst.FriendTexts[index];
		// The button is disabled on your own row.
		ConfirmBtn.SetEnabled(!(_model.user_id == PlayerModel.I.user_id));
		// The badge is shown by default and hidden again for None and InOtherBlack. The other
		// relations each get their own sprite.
		FriendDes.gameObject.SetActiveEx (true);
        switch (_model.Relation)
        {
            case FriendRelation.None:
			FriendDes.gameObject.SetActiveEx (false);
                break;
            case FriendRelation.Follow:   
                FriendDes.spriteInfo = GameImageTool.GetGuanZhuIcon();
                break;
            case FriendRelation.Fans:
                FriendDes.spriteInfo = GameImageTool.GetFenSiIcon();
                break;
            case FriendRelation.All:
                FriendDes.spriteInfo = GameImageTool.GetHuXiangGuanZhuIcon();
                break;
            case FriendRelation.InMyBlack:
                FriendDes.spriteInfo = GameImageTool.GetHeiMingDanIcon();
                break;
            case FriendRelation.InOtherBlack:
			FriendDes.gameObject.SetActiveEx (false);
                break;
        }
		FriendDes.SetNativeSize ();
    }
    /// <summary>
    /// An id of 0 or an id with no TrumpConfig hides the icon. Otherwise it shows the configured
    /// icon at native size.
    /// </summary>
    public void SetTrump(int trumpid) {
        if (trumpid == 0)
        {
            TrumpIcon.enabled = false;
        }
        TrumpConfig trump = ConfigModel<TrumpConfig>.Get(trumpid);
        if (trump == null)
        {
            TrumpIcon.enabled = false;
        }
        else
        {
            TrumpIcon.enabled = true;
            TrumpIcon.spriteInfo = trump.GetIcon();
            TrumpIcon.SetNativeSize();
        }
	}
    public void SetHelper(UserStruct user)
    {
        // Looks up the skin by helper_id and picks the icon for user.star. With no matching skin
        // the role icon is hidden.
        SkinConfig skin = ConfigModel<SkinConfig>.Get(user.helper_id);
        if (skin == null) {
            RoleIcon.enabled = false;
            return;
        }
        RoleIcon.enabled = true;
        RoleIcon.spriteInfo = skin.GetIcon(user.star);
	}

    public void OnClickConfirm() {
        switch (PageIndex) {
            case FriendViewPage.Concerned:
                OnClickConcerned();
                break;
            case FriendViewPage.Fans:
                OnClickFans();
                break;
            case FriendViewPage.Black:
                OnClickBlack();
                break;
            case FriendViewPage.LookFor:
                OnClickLookFor();
                break;
            default:
                break;
        }
    }

    public void OnClickConcerned()
	{
		// In follow batch mode the click selects the row through OnCellClick instead of
		// unfollowing.
		if (mFriendDataModel.FollowBatch)
		{
			OnCellClick ();
			return;
		}
		FriendRequest.UnFollow (_model);
	}

	public void OnClickFans()
	{
		// Your own row in the fans list only shows a message.
		if (_model.user_id == PlayerModel.I.user_id)
		{
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200035));
			return;
		}
		if (mFriendDataModel.FansBatch)
		{
			OnCellClick ();
			return;
		}
        // None or Fans means you do not follow them yet, so the click follows, subject to the
        // follow limit. Any other relation unfollows.
        if (_model.Relation == FriendRelation.None || _model.Relation == FriendRelation.Fans)
		{
			// At the limit (for example 100 of 100 follows) a message is shown and no request is
			// sent.
			if (mFriendDataModel.FollowMaxNum <= mFriendDataModel.FollowCount) 
			{
                TextChangedView.AddChangedAndShow(TextConfig.Tr(10200028));
			}
			else
			{
				FriendRequest.SetFollow (_model);
			}
		}
		else
		{
            FriendRequest.UnFollow(_model);
		}
	}

	public void OnClickBlack()
	{
		if (mFriendDataModel.BlackBatch)
		{
			OnCellClick ();
			return;
		}
		FriendRequest.UnBlack (_model);
	}

    public void OnClickLookFor() {
        // In search results, following players (All or Follow) are unfollowed. Everyone else is
        // followed if the follow limit allows.
        if (_model.Relation == FriendRelation.All || _model.Relation == FriendRelation.Follow)
        {
            FriendRequest.UnFollow(_model);
        }
        else
        {
            if (mFriendDataModel.FollowMaxNum <= mFriendDataModel.FollowCount)
            {
                TextChangedView.AddChangedAndShow(TextConfig.Tr(10200028));
            }
            else
            {
                FriendRequest.SetFollow(_model);
            }
        }
    }

    public void OnDetail()
	{
		// For your own row it logs an error but still opens your own info view. For others it
		// requests their info.
		if (_model.user_id == PlayerModel.I.user_id)
		{
            Utils.LogError("好友出BUG了");
			ViewController.Navigation.OpenViewAsync<FriendInfoView> (true, (ret) => {
				(ret as FriendInfoView).SetModel (FriendInfoModel.GetSelfModel ());
			});
		}
		else
		{
			FriendRequest.GetFriendInfo(_model.user_id);
		}
	}

    public void RefreshFriend() {
        // Asks for a new recommendation list.
        FriendRequest.GetRecommendList();
    }
}
