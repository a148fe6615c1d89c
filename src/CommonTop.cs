/*
 * Top bar showing the player's name, level, energy, gold, soul and faith, with back, home and shop
 * buttons. RefreshUI redraws all resource texts on Awake and on OnEnable. Energy is also polled
 * every frame in Update and redrawn only when it changes. Each click handler except
 * OnGoBackClick's town logic first checks the guide model's Tips string: if it is not empty, the
 * tip is shown in an alert and the action is skipped. Going back restores town building data, then
 * chooses a target from the last view name and the town navigation state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CommonTop : ViewController
{
    public UIText PlayerName;
    public UIText PlayerLevel;
    public VELDEBEXButton EnergyPlus;
    public UIText Gold;
    public UIText Hun;
    public UIText XinYang;
    public VELDEBEXButton CountPlus;
    public VELDEBEXButton BtnBack;
    public VELDEBEXSlider EnergySlider;
    public GameObject EnergyTip;
    private string EnergyFormat = "{0}/{1}";
    protected override void Awake()
    {
        base.Awake();
        RefreshUI();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        __CommonResChange();
        // The true argument lets it find the CoolDown even while the energy tip is hidden.
        CoolDown cooldown = EnergyTip.GetComponentInChildren<CoolDown>(true);
        if (PlayerModel.I.ap < PlayerModel.I.ap_max)
        {
            int apRest = PlayerModel.I.ap_max - PlayerModel.I.ap;
            // End time is ap_updatetime plus missing ap times ap_recovery times 60, minus the
            // server offset. For example, ap 8 of 10 with ap_recovery 5 adds 2*5*60 = 600.
            cooldown.EndTime = PlayerModel.I.ap_updatetime + apRest * ConfigModel<GameConfigConfig>.User.ap_recovery * 60 - GameTimeTool.ServerTimeOffset;
        }
        else
        {
            // When energy is full, no countdown is set and the tip shows the CoolDown's
            // FinishedText.
            EnergyTip.GetComponentInChildren<VELDEBEXText>(true).text = cooldown.FinishedText;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RefreshUI();
    }

    public void OnGoHomeClick()
    {
        // A pending guide tip blocks the action and is shown instead; the other handlers repeat
        // this check.
        if (UserModel<GuideModel, GuideConfig>.User.Tips != string.Empty)
        {
            AlertHelper.Open(UserModel<GuideModel, GuideConfig>.User.Tips);
            return;
        }
        // Going home always resets the town helper and switch state, then calls SwitchToMain with
        // false.
        TownModel.RestoreTownBuildingDatas();
        VELDEBEXTownHelper.Reset();
        NavigateController.SwitchState = SceneSwitchState.Normal;
        MainScene.SwitchToMain(false);
    }

    public void OnGoBackClick()
    {
        if (UserModel<GuideModel, GuideConfig>.User.Tips != string.Empty)
        {
            AlertHelper.Open(UserModel<GuideModel, GuideConfig>.User.Tips);
            return;
        }
        // Read before any navigation, so it names the view being left.
        string lastView = ViewController.Navigation.LastViewName;
        TownModel.RestoreTownBuildingDatas();
        // Leaving TownView, the first three states go back to the main scene and the next two call
        // JumpToTown(null). The two rank states also jump back, then reopen their rank view.
        if (lastView.Equals("TownView"))
        {
            switch (VELDEBEXTownHelper.NavigationState)
            {
                case TownNavigationState.None:
                    VELDEBEXTownHelper.Reset();
                    MainScene.SwitchToMain(true);
                    break;

                case TownNavigationState.MainToFriendTown:
                    VELDEBEXTownHelper.Reset();
                    MainScene.SwitchToMain(true);
                    break;

                case TownNavigationState.MainFriendTownToFriendTown:
                    VELDEBEXTownHelper.Reset();
                    MainScene.SwitchToMain(true);
                    break;

                case TownNavigationState.FriendTownToFriendTown:
                    VELDEBEXTownHelper.Reset();
                    VELDEBEXTownHelper.JumpToTown(null);
                    break;

                case TownNavigationState.TownToFriendTown:
                    VELDEBEXTownHelper.Reset();
                    VELDEBEXTownHelper.JumpToTown(null);
                    break;

                case TownNavigationState.TownProsperityToFriendTown:
                    VELDEBEXTownHelper.Reset();
                    VELDEBEXTownHelper.JumpToTown(ret3 =>
                    {
                        ViewController.Navigation.OpenViewAsync<VELDEBEXProsperityRankView>(false, null);
                    });
                    break;

                case TownNavigationState.TownBuildRankToFriendTown:
                    VELDEBEXTownHelper.Reset();
                    VELDEBEXTownHelper.JumpToTown(ret3 =>
                    {
                        ViewController.Navigation.OpenViewAsync<BuildingActivityRankView>(false,ret =>
                        {
                            // The activity and build ids are read from the current operate
                            // activity only when the rank view finishes opening.
                            OperateActivityModel currActModel = ModelMgr.GetInstance().GetModel<OperateActivityData>().currAct;
                            var view = ret as BuildingActivityRankView;
                            view.SetActId(currActModel.act_id, currActModel.build_id);
                        });
                    });
                    break;

                default:
                    break;
            }
        }
        else
        {
            VELDEBEXTownHelper.Reset();
            // With one view or fewer open, going back leaves for the main scene instead of closing
            // a view.
            if(ViewController.Navigation.viewCount <= 1)
            {
                MainScene.SwitchToMain(false);
            }
            else if (lastView.Equals("RoleSelectView") && RoleSelectView.current.GetChooseFor() == ChooseRoleFor.Boudoir)
            {
                // Role selection opened for the boudoir is the one case that passes 2 to
                // CloseView.
                ViewController.Navigation.CloseView(2);
            }
            else
            {
                ViewController.Navigation.CloseView();
            }
            // Only this non-town branch broadcasts OnCloseClick with the name of the view that was
            // left, and only to active listeners.
            Notification.SendEvent(Notification.SendType.OnlyActived, "OnCloseClick", lastView);
        }
    }

    public void OnPowerDown()
    {
        // Same end-time formula as RefreshUI. At full energy, the missing ap is 0, so the end time
        // is ap_updatetime minus the server offset.
        int apRest = PlayerModel.I.ap_max - PlayerModel.I.ap;
        EnergyTip.GetComponentInChildren<CoolDown>().EndTime = PlayerModel.I.ap_updatetime + apRest * ConfigModel<GameConfigConfig>.User.ap_recovery * 60 - GameTimeTool.ServerTimeOffset;
        // The tip stays visible while the button is held and OnPowerUp hides it again.
        EnergyTip.SetActiveEx(true);
    }

    public void OnPowerUp()
    {
        EnergyTip.SetActiveEx(false);
    }

    public void OnClickEnergyPlus()
    {
        if (UserModel<GuideModel, GuideConfig>.User.Tips != string.Empty)
        {
            AlertHelper.Open(UserModel<GuideModel, GuideConfig>.User.Tips);
            return;
        }
        ViewController.Navigation.OpenViewAsync<EnergyTipView>(false, null);
    }

    public void OnClickXinYangPlus()
    {
        if (UserModel<GuideModel, GuideConfig>.User.Tips != string.Empty)
        {
            AlertHelper.Open(UserModel<GuideModel, GuideConfig>.User.Tips);
            return;
        }
        AlertHelper.OpenRechargeStoreView();
    }

    public void OnClickSettings()
    {
        if (UserModel<GuideModel, GuideConfig>.User.Tips != string.Empty)
        {
            AlertHelper.Open(UserModel<GuideModel, GuideConfig>.User.Tips);
            return;
        }
        Utils.Log("OnClickSettings");
    }

    public void OnClickPlayerInfo()
    {
        if (UserModel<GuideModel, GuideConfig>.User.Tips != string.Empty)
        {
            AlertHelper.Open(UserModel<GuideModel, GuideConfig>.User.Tips);
            return;
        }
        ViewController.Navigation.SwitchView<FriendInfoView>(ret =>
        {
            (ret as FriendInfoView).SetModel(FriendInfoModel.GetSelfModel());
        });
    }

    private void __nicknamechange()
    {
        PlayerName.text = PlayerModel.I.nickname;
    }
    /// <summary>
    /// Starts at -1 so that the first __apchange call always draws, unless ap is itself -1.
    /// </summary>
    private int lastAp=-1;
    private void Update()
    {
        __apchange();
    }
    private void __apchange()
    {
        int ap = PlayerModel.I.ap;
        if (lastAp != ap)
        {
            int ap_max = PlayerModel.I.ap_max;
            EnergySlider.SetProgressText(string.Format(EnergyFormat, ap, ap_max));
            // Fill is the fraction of max energy, so 30 of 120 gives 0.25.
            EnergySlider.SetFillAmount(ap *1.0f / ap_max);
            lastAp = ap;
        }
    }

    public void __levelchange()
    {
        int count = PlayerModel.I.level;
    }

    public void __goldchange()
    {
        Gold.text = PlayerModel.I.gold.ToString();
    }

    private void __soulchange()
    {
        Hun.text = PlayerModel.I.soul.ToString();
    }

    private void __faithchange()
    {
        // Shows faith and faith_free summed, for example 100 and 20 show 120; __freefaithchange
        // computes the same value.
        XinYang.text = (PlayerModel.I.faith + PlayerModel.I.faith_free).ToString();
    }

    private void __freefaithchange()
    {
        XinYang.text = (PlayerModel.I.faith + PlayerModel.I.faith_free).ToString();
    }

    public void __CommonResChange()
    {
        __nicknamechange();
        __apchange();
        __levelchange();
        __goldchange();
        __soulchange();
        __faithchange();
        // The level text is written here, not in __levelchange.
        PlayerLevel.text = PlayerModel.I.level.ToString();
    }
}
