/*
 * One daily login reward cell. SetLoginReward binds a reward model, fills the resource icon and
 * day number, and shows the claimed tip for the Done and Getting states. For Getting it also plays
 * a tip animation whose completion marks the reward Done and opens the reward alert.
 * SetLoginReward must therefore run before any tween finishes or the icon is clicked.
 */
using DG.Tweening;
using UnityEngine;

public class LoginRewardIconNew : TableViewCell
{
    public GameObject ResourceIcon;
    public UIText DayText;
    public GameObject RewardTip;

    public static Vector2 CellSize = new Vector2(168, 172);

    LoginRewardModel _reward;

    ResourceIcon _resIcon;

    public override void OnCreate()
    {
        base.OnCreate();
        _resIcon = ResourceIcon.GetComponent<ResourceIcon>();
        _resIcon.OnCreate();
    }

    public void SetLoginReward(LoginRewardModel reward)
    {
        _reward = reward;
        this.Index = reward.Index;
        _resIcon.SetCrUnit(reward.reward.Unit);
        DayText.text = reward.Index.ToString();
        // Next and After both hide the tip; only Getting adds side effects.
        switch (reward.state)
        {
            case LoginRewardState.Done:
                SetRewardState(true);
                break;
            case LoginRewardState.Getting:
                SetRewardState(true);
                var model = ModelMgr.GetInstance().GetModel<RedDotDataModel>();
                // MailExpire is raised to 1 only when it is zero or negative; a positive value is
                // left unchanged.
                if (model.MailExpire <= 0)
                    model.SetMailExpire(1);
                ShowAni();
                break;
            case LoginRewardState.Next:
                SetRewardState(false);
                break;
            case LoginRewardState.After:
                SetRewardState(false);
                break;
        }
    }

    public void SetRewardState(bool isShowing)
    {
        RewardTip.SetActiveEx(isShowing);
    }

    public void ShowAni()
    {
        if (ModelMgr.GetInstance().GetModel<LoginRewardDataModel>().openState == LoginRewardOpenState.LookOver)
            return;
        RectTransform RewardTipTrans = RewardTip.GetComponent<RectTransform>();
        RewardTipTrans.localScale = Vector3.one * 3;
        RewardTipTrans.anchoredPosition = Vector2.zero;
        var scal = RewardTipTrans.DOScale(Vector3.one, 0.3f);
        // The scale (3 to 1) and the move (origin to 50,40) run together for 0.3 seconds, and only
        // the move's completion calls MoveOver.
        var move = RewardTipTrans.DOLocalMove(new Vector3(50, 40, 0), 0.3f).onComplete = MoveOver;
    }

    void MoveOver()
    {
        if (_reward.state != LoginRewardState.Done)
        {
            _reward.state = LoginRewardState.Done;

            AlertHelper.OpenLoginReward(_reward.reward.Unit, TextConfig.Tr(10101023), TextConfig.Tr(10102014));
        }
    }

    void OnClickResourceIcon(object data)
    {
        CommonInfoViewHelper.OpenAssetInfoView(_reward.reward.Unit);
    }
}
