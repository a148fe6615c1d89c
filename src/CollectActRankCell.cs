/*
 * Fills one row of the collect activity ranking from a CollectRankInfo: name, level, rank, total
 * experience, relation to the local player and the helper's portrait. A null info only stores null
 * and leaves the row's widgets untouched. Clicking the role fetches that player's friend info and
 * then opens the friend info view.
 */
using UnityEngine.UI;

public class CollectActRankCell : TableViewCell
{
    public UIImage RankIcon; //--排行榜icon
    public UIImage RoleIcon; //--角色头像
    public UIImage RelationIcon; //--互动关系icon
    public UIText NoRankText; //--未排行，数据较少
    public UIText RankIDText; //--排行名次
    public UIText RankContentTitleText; //--标题
    public UIText RankContentText; //--内容
    public UIText PlayerNameText; //--玩家名字
    public UIText PlayerLvText; //--玩家等级
    public UIText RelationText; //--互动关系文本

    protected CollectRankInfo mRankInfo;

    public void SetInfo(CollectRankInfo info)
    {
        mRankInfo = info;
        if (mRankInfo == null)
            return;

        PlayerNameText.SetText(mRankInfo.nickname);
        PlayerLvText.SetText("Lv {0}", mRankInfo.level);

        NoRankText.SetText(TextConfig.Tr(11900021)); //--未上榜，数据较少
        // Rank 0 or below shows the no-rank text, and only ranks above 3 show the number, so ranks
        // 1 to 3 hide both texts. For example, rank 5 shows "5" and rank 2 shows neither.
        NoRankText.SetActiveEx(mRankInfo.rank <= 0);
        RankIDText.SetActiveEx(mRankInfo.rank > 3);
        RankIDText.SetText(mRankInfo.rank);
        RankContentText.SetText(mRankInfo.total_exp); //--内容
        RankContentTitleText.SetText(TextConfig.Tr(11900042)); //--累计经验：

        mRankInfo.SetRankIcon(RankIcon);
        mRankInfo.SetRelationIcon(RelationIcon);
        // The relation widgets are shown only for other players. The icon's parent is hidden when
        // GetRelationIcon returns no sprite.
        if (mRankInfo.uid != PlayerModel.I.user_id)
        {
            RelationIcon.SetActiveEx(true);
            RelationText.SetActiveEx(true);
            RelationText.text = string.Format("[{0}]", mRankInfo.GetRelationDes());
            var spriteInfo = mRankInfo.GetRelationIcon();
            RelationIcon.spriteInfo = spriteInfo;
            RelationIcon.SetNativeSize();
            RelationIcon.transform.parent.SetActiveEx(spriteInfo != null);
        }
        else
        {
            RelationIcon.SetActiveEx(false);
            RelationText.SetActiveEx(false);
        }

        SetHelper(info.helper_id);
    }

    public void OnRoleInfoClick()
    {
        if (mRankInfo == null)
            return;
        // The friend view reads FriendInfoModel.CurrentFriend inside the request callback, after
        // the request for this uid has completed.
        FriendRequest.GetFriendInfo(mRankInfo.uid, () =>
        {
            ViewController.Navigation.OpenViewAsync<FriendInfoView>(true,
                (ret) => { (ret as FriendInfoView).SetModel(FriendInfoModel.CurrentFriend); });
        });
    }

    private void SetHelper(HelperInfo user)
    {
        // A null helper leaves RoleIcon as it was. A role id with no SkinConfig hides the icon;
        // otherwise the skin icon for the helper's star is shown.
        if (user == null)
            return;
        SkinConfig skinConfig = ConfigModel<SkinConfig>.Get(user.role_id);
        if (skinConfig == null)
        {
            RoleIcon.enabled = false;
        }
        else
        {
            RoleIcon.enabled = true;
            RoleIcon.spriteInfo = skinConfig.GetIcon(user.star);
        }
    }
}
