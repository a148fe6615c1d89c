/*
 * Renders one helper's record of a multi-boss fight: the helper's head icon, the team members up
 * to the number of icon slots, the boss name and level, the damage, and the report and share
 * buttons. SetModel must run before the click handlers, since they read _model and _helper. The
 * report button appears only on other players' records and stays enabled while report is 0; a
 * successful report sets report to 1.
 */
#pragma warning disable 108,114,472

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultyBossHistoryCell : TableViewCell
{
    public FriendHeadIcon Icon;
    public UIImage[] RoleIcons;
    public DBText[] RoleLevels;
    public DBText BossNameLevel;
    public DBText Damage; 
    public VELDEBEXButton ReportBtn;
    public VELDEBEXButton ShareBtn;

    MultyBossModel _model;
    MultyBossHelper _helper;

    public static Vector2 CellSize = new Vector2(660, 140);

    void Start()
    {
    }

    public void SetModel(MultyBossModel model,MultyBossHelper helper)
    {
        _model = model;
        _helper = helper;
        Icon.SetInfo(helper.nickname, _helper.level, _helper.helper_id.role_id,_helper.helper_id.star);
        // teamList is built once from the team dictionary and cached on the helper. Each key is
        // parsed to int and written into role_id, and list order follows dictionary enumeration.
        if (_helper.teamList == null)
        {
            _helper.teamList = new List<HelperInfo>();
            foreach (var pair in _helper.team)
            {
                pair.Value.role_id = pair.Key.ToInt();
                _helper.teamList.Add(pair.Value);
            }
        }
        for (int i = 0; i < RoleIcons.Length; i++)
        {
            // Slots past the team size are hidden, so 5 icons with a 3-member team hide the last
            // two.
            if (i < _helper.team.Count)
            {
                RoleIcons[i].SetActiveEx(true);
                ConfigModel<RoleConfig>.Get(_helper.teamList[i].role_id).SetDefaultIcon(RoleIcons[i],_helper.teamList[i].star);
                RoleLevels[i].SetValues(_helper.teamList[i].level);
            }
            else
            {
                RoleIcons[i].SetActiveEx(false);    
            }
        }
        BossNameLevel.SetValues(model.BossName,model.BossLevel);
        Damage.SetValues(_helper.blood);
        ReportBtn.gameObject.SetActiveEx(helper.uid != PlayerModel.I.user_id);
        ReportBtn.SetEnabled(helper.report == 0);
        ShareBtn.gameObject.SetActiveEx(helper.uid == PlayerModel.I.user_id);
    }

    public void OnReportClick()
    {
        // Repeats the button visibility rules: neither your own record nor an already-reported one
        // can be reported.
        if (_helper.uid == PlayerModel.I.user_id||_helper.report == 1)
        {
            return;
        }
        // The request is not sent when no report uses remain.
        if (MultyBossUser.User.reportTimes <= 0)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200088));
            return;
        }
        MultyBossRequest.Report(_model.bossOid, _helper.uid, () =>
        {
            _helper.report = 1;
            ReportBtn.SetEnabled(false);
            var title = TextConfig.Tr(10101032);
            var times = ConfigModel<GameConfigConfig>.User.report_times;
            var rtimes = MultyBossUser.User.reportTimes;
            // Message lines are built inside the server callback: the helper's nickname, then a
            // red line with the configured report_times and the user's remaining reportTimes.
            var cn = TextConfig.Tr(10102041, _helper.nickname)+ "\n\n<color=red>"+TextConfig.Tr(10102042,times,rtimes)+"</color>";
            AlertHelper.Open(AlertBtnType.Confirm,
                new string[]
                {
                    title,
                    cn
                }, TextAnchor.MiddleCenter);
        });
    }

    public void OnClickPlayerIcon()
    {
        // Your own record opens the self model at once; another player's record needs a
        // GetFriendInfo round trip first, then shows CurrentFriend.
        if (_helper.uid == PlayerModel.I.user_id)
        {
            ViewController.Navigation.OpenViewAsync<FriendInfoView>(true, ret => (ret as FriendInfoView).SetModel(FriendInfoModel.GetSelfModel()));
        }
        else
        {
            FriendRequest.GetFriendInfo(_helper.uid, () =>
            {
                ViewController.Navigation.OpenViewAsync<FriendInfoView>(true,
                    ret => (ret as FriendInfoView).SetModel(FriendInfoModel.CurrentFriend));
            });
        }
    }

    public void OnShare()
    {
        var shareData = new ShareData();
        shareData.type = ShareShowType.Text_Image;
        shareData.title = "#$eaf6d800$#";
        shareData.text = string.Format("#$dae3baa1$#");
        ShareSDKHelp.I.ShareByCaptureScreen(shareData);
    }
}
