/*
 * Row of the world boss damage ranking: player name, level, rank and damage, a relation to the
 * viewing player and the icon of the helper role used. SetInfo fills every field from one rank
 * entry, and OnRoleInfoClick fetches that player's friend info before opening their profile.
 */
using UnityEngine;

public class WorldBossActRankCell : TableViewCell
{

    public UIImage RankIcon;
    public UIImage RoleIcon;
    public UIImage RelationIcon;

    public UIText NoRankText;
    public UIText RankIDText;
    public UIText RankContentTitleText;
    public UIText RankContentText;
    public UIText PlayerNameText;
    public UIText PlayerLvText;
    public UIText RelationText;

    protected WorldBossRankInfo mRankInfo;

    public void SetInfo(WorldBossRankInfo info)
    {
        mRankInfo = info;
        // A null entry returns early and leaves the previous contents of this reused cell in
        // place.
        if (mRankInfo == null) { return; }

        PlayerNameText.SetText(mRankInfo.nickname);
        PlayerLvText.SetText("Lv {0}", mRankInfo.level);
        NoRankText.SetText(TextConfig.Tr(11900021));

        // Ranks of zero or less show the no-rank text, ranks above 3 show the number, and ranks 1
        // to 3 show neither text.
        NoRankText.SetActiveEx(mRankInfo.rank <= 0);
        RankIDText.SetActiveEx(mRankInfo.rank > 3);
        RankIDText.SetText(mRankInfo.rank);
        RankContentText.SetText(mRankInfo.hurt);

        RankContentTitleText.SetText(TextConfig.Tr(11900055));

        mRankInfo.SetRankIcon(RankIcon);
        mRankInfo.SetRelationIcon(RelationIcon);
        // Only other players' rows show a relation; the viewer's own row hides both relation
        // widgets.
        if (mRankInfo.uid != PlayerModel.I.user_id)
        {
            RelationIcon.SetActiveEx(true);
            RelationText.SetActiveEx(true);
            RelationText.text = string.Format("[{0}]", mRankInfo.GetRelationDes());
            SpriteInfo spriteInfo = mRankInfo.GetRelationIcon();
            RelationIcon.spriteInfo = spriteInfo;
            RelationIcon.SetNativeSize();
            // The icon's parent is hidden when no relation sprite exists, even though the icon
            // itself was just activated.
            RelationIcon.transform.parent.SetActiveEx(null!= spriteInfo);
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
        if (mRankInfo == null) { return; }

        FriendRequest.GetFriendInfo(mRankInfo.uid, () =>
        {
            ViewController.Navigation.OpenViewAsync<FriendInfoView>(true, delegate (ViewController ret)
            {
                (ret as FriendInfoView).SetModel(FriendInfoModel.CurrentFriend);
            });
        }
       );

    }

    void SetHelper(HelperInfo user)
    {
        // Without a helper, RoleIcon keeps whatever this reused cell showed before.
        if (user==null)
        {
            return;
        }
        var skinDefine = ConfigModel<SkinConfig>.Get(user.role_id);
        if (skinDefine == null)
        {
            // A helper whose role id has no skin config hides the icon instead of showing a wrong
            // one.
            this.RoleIcon.enabled = false;
            return;
        }
        this.RoleIcon.enabled = true;
        this.RoleIcon.spriteInfo = skinDefine.GetIcon(user.star);
    }

}
