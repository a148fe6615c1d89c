/*
 * Prosperity ranking row that shows one player's rank, role, level, boom value and relation icon.
 * The jump button appears on other players' rows and the share button on the player's own row.
 * Tapping the role fetches that player's friend info and opens it in FriendInfoView.
 */
using UnityEngine;
using UnityEngine.UI;

public class VELDEBEXProsperityRankItem : TableViewCell
{
    public UIImage RankIcon;
    public UIImage RoleIcon;
    public UIImage RelationIcon;
    public UIText VELDEBEXRankIDText;
    public UIText VELDEBEXRoleNameText;
    public UIText VELDEBEXRoleLvText;
    public UIText VELDEBEXLvText;
    public UIText VELDEBEXNameText;
    public VELDEBEXButton VELDEBEXJumpButton;
    public VELDEBEXButton VELDEBEXShareButton;

    protected VELDEBEXProsperityInfo mVELDEBEXProsperityInfo;

    public void SetInfo(VELDEBEXProsperityInfo info)
    {
        mVELDEBEXProsperityInfo = info;
        // A null info keeps whatever the row showed before, and OnRoleInfoClick then does nothing.
        if (mVELDEBEXProsperityInfo == null)
        {
            return;
        }
        VELDEBEXJumpButton.SetActiveEx(info.uid != PlayerModel.I.user_id);
        VELDEBEXShareButton.gameObject.SetActiveEx(info.uid == PlayerModel.I.user_id);
        SetHelper(info.helper_id);
        mVELDEBEXProsperityInfo.SetRankIcon(RankIcon);
        mVELDEBEXProsperityInfo.SetRelationIcon(RelationIcon);
        // The rank number is hidden for ranks 1 to 3 and shown otherwise: rank 2 is hidden, while
        // rank 4 or 0 is shown.
        VELDEBEXRankIDText.enabled = !(mVELDEBEXProsperityInfo.rank <= 3 && mVELDEBEXProsperityInfo.rank >= 1) ;
        VELDEBEXRankIDText.SetText(mVELDEBEXProsperityInfo.rank);
        VELDEBEXRoleNameText.SetText(mVELDEBEXProsperityInfo.nickname);
        VELDEBEXRoleLvText.SetText("Lv {0}", mVELDEBEXProsperityInfo.level);
        VELDEBEXNameText.SetText(mVELDEBEXProsperityInfo.boom);
    }

    public void OnShare()
    {
        ShareData data = new ShareData();
        data.type = ShareShowType.Text_Image;
        data.title = "#$d5458a6b$#";
        data.text = string.Format("#$1b422cd6$#");
        // Shares a capture of the screen together with a fixed title and text.
        ShareSDKHelp.I.ShareByCaptureScreen(data);
    }

    public void OnRoleInfoClick()
    {
        if (mVELDEBEXProsperityInfo == null)
            return;

        // The view opens only in the request's callback and reads FriendInfoModel.CurrentFriend,
        // so it relies on that request having set it.
        FriendRequest.GetFriendInfo(mVELDEBEXProsperityInfo.uid, ()=>
            {
                ViewController.Navigation.OpenViewAsync<FriendInfoView>(true, ret =>
                {
                    (ret as FriendInfoView).SetModel(FriendInfoModel.CurrentFriend);
                });
            });
    }

    private void SetHelper(HelperInfo user)
    {
        if (user == null)
        {
            return;
        }
        SkinConfig config = ConfigModel<SkinConfig>.Get(user.role_id);
        if (config == null)
        {
            this.RoleIcon.enabled = false;
            return;
        }

        this.RoleIcon.enabled = true;
        this.RoleIcon.spriteInfo = config.GetIcon(user.star);
    }
}
