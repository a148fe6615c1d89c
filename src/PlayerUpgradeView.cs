/*
 * Dialog that compares the player's level before and after a level-up. RefreshUI reads the level
 * configs for the previous and current level from PlayerModel and fills paired text fields for
 * level, max AP and follow cap. The follow cap comes from the friend data model cached in Awake,
 * so Awake must run before any refresh. CloseWindow closes the view and then runs a callback
 * registered through SetCloseCallback, at most once per registration.
 */
using System;
using UnityEngine;

public class PlayerUpgradeView : ViewController
{
    public UIText CurLevel;
    public UIText NextLevel;
    public UIText CurAp;
    public UIText NextAp;
    public UIText CurCount;
    public UIText NextCount;
    public RectTransform AniTrans;

    protected FriendDataModel mFriendDataModel;

    private Action closeCallback;

    protected override void Awake()
    {
        base.Awake();

        mFriendDataModel = ModelMgr.GetInstance().GetModel<FriendDataModel>();
    }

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

    public override void RefreshUI()
    {
        base.RefreshUI();

        // Clearing the flag on each refresh marks the pending level-up as shown.
        PlayerModel.I.IsLevelUp = false;

        // The "current" column shows the level before the upgrade, so a player now at level 5
        // reads config 4.
        UserLvupConfig oldlvupConfig = ConfigModel<UserLvupConfig>.Get(PlayerModel.I.level - 1);
        CurLevel.text = TextConfig.Tr(10000005) + (PlayerModel.I.level - 1);
        CurAp.text = oldlvupConfig.max_ap.ToString();
        CurCount.text = this.mFriendDataModel.GetFollowMaxNum(oldlvupConfig.level_id).ToString();

        UserLvupConfig newlvupConfig = ConfigModel<UserLvupConfig>.Get(PlayerModel.I.level);
        // If no config exists for the new level, the previous level's config is reused, so the
        // next column repeats the old AP.
        if (newlvupConfig == null)
        {
            newlvupConfig = ConfigModel<UserLvupConfig>.Get(PlayerModel.I.level - 1);
        }
        NextLevel.text = TextConfig.Tr(10000005) + PlayerModel.I.level;
        NextAp.text = newlvupConfig.max_ap.ToString();
        // The follow cap is looked up by the raw level number here, while the current column
        // passes the config's level_id.
        NextCount.text = this.mFriendDataModel.GetFollowMaxNum(PlayerModel.I.level).ToString();
    }

    public void SetCloseCallback(Action callback)
    {
        this.closeCallback = callback;
    }

    public void CloseWindow()
    {
        OnCloseClick();
        if (this.closeCallback != null)
        {
            this.closeCallback();
        }

        // Cleared after the call so a later close does not run the same callback again.
        this.closeCallback = null;
    }
}
