/*
 * Opens the team selection screen for several battle kinds and lets the player page through teams
 * before confirming. Each static Open* method clears QuestRequest.BattleCfg and checks its entry
 * conditions, such as trump capacity, energy and exploration limits. When a check fails, it shows
 * a text or the energy tip and returns; otherwise it sets BattleHelper.Type and related static
 * state and opens this view. The view starts on the main team, builds one page dot per team on
 * first use, and redraws roles, trump, name and power for the team at TeamIndex. Confirming stores
 * the 1-based team id and calls QuestRequest.ChooseHelper, and the message callback handlers start
 * the matching battle or open the helper view.
 */
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TeamChooseView : ViewController
{
    /// <summary>
    /// Role slots are filled in order from the team's role list; slots past its end get null.
    /// </summary>
    public TeamRoleIcon[] Roles;
    public TrumpIconNew MasterTrump;
    public UIText TeamName;
    public UIText TotalPower;
    public GameObject PointPrefab;
    
    public UIImage MasterTeamTag;
    public UIText MasterTagText;
    
    public Transform AniTrans;

    public enum TypeFrom
    {
        Battle,
        AutoQuest
    }

    /// <summary>
    /// 0-based index of the shown team; team ids and QuestRequest.TeamId are this value plus one.
    /// </summary>
    private int TeamIndex;

    private TeamModel mTeamModel;
    /// <summary>
    /// Created once in ShowTeamList, one dot per team, and reused on later refreshes.
    /// </summary>
    private List<PagePointTip> m_PageTips = new List<PagePointTip>();

    #region 事件地图战斗

    /// <summary>
    /// Checks run in this order: trump storage, exploration limit, entry condition, then energy.
    /// The first failure shows its message and stops.
    /// </summary>
    public static void OpenWithQuest(MapEventConfig config)
    {
        QuestRequest.BattleCfg = null;
        
        // Blocks entry once the owned trump count has reached trump_max.
        if (UserModel<TrumpModel, TrumpConfig>.List(true).Count >= PlayerModel.I.trump_max)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200097));
            return;
        }
        
        var exploreModel = MapExploreModel.Get(config.explore_id);
        // A total_count of -1 turns the exploration limit off.
        if (exploreModel.total_count > -1 && exploreModel.GetExplorFinishCount() >= exploreModel.total_count)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200044));
            return;
        }
        
        if (!config.IntoCondition.CanEnter())
        {
            TextChangedView.AddChangedAndShow(config.IntoCondition.GetConditionDes(","));
            return;
        }

        // With no cost unit this check is skipped. The repeat check below checks Unit and its num
        // itself before dividing by Cost.Unit.num.
        if (config.Cost.Unit != null && PlayerModel.I.ap < config.Cost.Unit.num)
        {
            Navigation.OpenViewAsync<EnergyTipView>(false);
            return;
        }

        QuestRequest.SetBattleEventId(config.event_id);
        BattleHelper.Type = BattleHelper.BattleType.QuestBattle;

        var eventModel = MapEventModel.Get(config.event_id);
        // The repeat choice needs energy for at least two runs, using integer division. ap 25 with
        // a cost of 10 gives 2 and opens MapEventInfoEnterView, while ap 19 gives 1 and goes
        // straight to team choice.
        if (config.RepeatBattle && eventModel.isExplored && config.Cost.Unit != null && config.Cost.Unit.num > 0 && PlayerModel.I.ap / config.Cost.Unit.num > 1)
        {
            Navigation.OpenViewAsync<MapEventInfoEnterView>(ViewHideType.None, ret =>
            {
                (ret as MapEventInfoEnterView).SetConfig(config);
            });
        }
        else
        {
            // -1 marks a single battle; the repeat branch above does not assign RepeatBattle.
            BattleHelper.RepeatBattle = -1;
            Navigation.OpenViewAsync<TeamChooseView>();
        }
    }

    #endregion

    #region npc

    /// <summary>
    /// NPC boss entry has no energy check. SetBattleBegin records the boss before the type is set
    /// and the view opens.
    /// </summary>
    public static void OpenWithMultyBoss(MultyBossModel model)
    {
        QuestRequest.BattleCfg = null;
        
        if (UserModel<TrumpModel, TrumpConfig>.List(true).Count >= PlayerModel.I.trump_max)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200097));
            return;
        }

        var config = ConfigModel<MapEventConfig>.Get(model.eventId);
        var exploreModel = MapExploreModel.Get(config.explore_id);
        if (exploreModel.total_count > -1 && exploreModel.GetExplorFinishCount() >= exploreModel.total_count)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200044));
            return;
        }

        MultyBossRequest.SetBattleBegin(model);
        BattleHelper.Type = BattleHelper.BattleType.MultyBossBattle;
        BattleHelper.RepeatBattle = -1;
        Navigation.OpenViewAsync<TeamChooseView>();
    }
    
    #endregion

    #region world boss

    /// <summary>
    /// Checks energy before trump storage, the reverse of the quest path, and stores the boss for
    /// the coming battle.
    /// </summary>
    public static void OpenWithWorldBossActivity(CRUnit apUnit, BossModel model)
    {
        QuestRequest.BattleCfg = null;
        
        if (apUnit != null && PlayerModel.I.ap < apUnit.num)
        {
            Navigation.OpenViewAsync<EnergyTipView>(false);
            return;
        }

        if (UserModel<TrumpModel, TrumpConfig>.List(true).Count >= PlayerModel.I.trump_max)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200097));
            return;
        }

        BattleHelper.Type = BattleHelper.BattleType.WorldBossActBattle;
        BattleHelper.CurrentBoss = model;
        BattleHelper.RepeatBattle = -1;
        Navigation.OpenViewAsync<TeamChooseView>();
    }
    
    #endregion

    #region boss_activity

    public static void OpenWithBossActivity(CRUnit apUnit)
    {
        QuestRequest.BattleCfg = null;
        
        if (apUnit != null && PlayerModel.I.ap < apUnit.num)
        {
            Navigation.OpenViewAsync<EnergyTipView>(false);
            return;
        }
        
        if (UserModel<TrumpModel, TrumpConfig>.List(true).Count >= PlayerModel.I.trump_max)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200097));
            return;
        }

        BattleHelper.Type = BattleHelper.BattleType.BossActivityBattle;
        // Always fights the first boss in the current activity's list.
        BattleHelper.CurrentBoss = BossActivityModel.currModel.boss_list[0];
        BattleHelper.RepeatBattle = -1;
        Navigation.OpenViewAsync<TeamChooseView>();
    }
    
    #endregion

    #region encounter

    public static void OpenWithEncounterBattle(EncounterBattleModel model)
    {
        QuestRequest.BattleCfg = null;
        
        // Only an energy-type cost is compared with ap; other cost types pass this check.
        if (model.Config.Cost.Unit != null && model.Config.Cost.Unit.type == ArchiveConfig.Type.Energy && PlayerModel.I.ap < model.Config.Cost.Unit.num)
        {
            Navigation.OpenViewAsync<EnergyTipView>(false);
            return;
        }
        
        if (UserModel<TrumpModel, TrumpConfig>.List(true).Count >= PlayerModel.I.trump_max)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200097));
            return;
        }

        BattleHelper.Type = BattleHelper.BattleType.EncounterBattle;
        BattleHelper.RepeatBattle = -1;
        Navigation.OpenViewAsync<TeamChooseView>();
    }
    
    #endregion

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    public override string ViewNameStr { get { return "队伍选择"; } }

    public override void RefreshUI()
    {
        base.RefreshUI();
        // Each refresh returns to the main team; main_team_id is 1-based, hence the minus one.
        TeamIndex = PlayerModel.I.main_team_id - 1;
        Utils.Log(TeamIndex);
        ShowTeamList();
    }

    private void ShowTeamList()
    {
        if (m_PageTips.Count < 1)
        {
            int count = TeamModel.GetTeamCount();
            // Dots sit 20 units apart and are centred. With 3 teams startX is -20, so the dots
            // land at -20, 0 and 20.
            float startX = -20 * (count - 1) * 0.5f;
            float Posy = PointPrefab.GetComponent<RectTransform>().anchoredPosition.y;
            for (int i = 0; i < count; i++)
            {
                GameObject tmp = GameObject.Instantiate(PointPrefab, AniTrans);
                tmp.SetActiveEx(true);
                RectTransform rece = tmp.GetComponent<RectTransform>();
                rece.anchoredPosition = new Vector2(startX, Posy);
                m_PageTips.Add(tmp.GetComponent<PagePointTip>());
                startX += 20;
            }
        }
        // All dots are deselected first, so only the shown team's dot ends up selected further
        // down.
        if (m_PageTips != null)
        {
            for (int i = 0, count = m_PageTips.Count; i < count; i++)
            {
                if (m_PageTips[i] == null) continue;
                m_PageTips[i].SetSelected(false);
            }
        }
        // TeamIndex must be below the team count here, since it also indexes m_PageTips.
        mTeamModel = TeamModel.GetTeam(TeamIndex + 1);
        var tmpRoleCount = mTeamModel.teamRoles.Count;
        for (int i = 0, count = Roles.Length; i < count; i++)
        {
            Roles[i].SetTeamRole(tmpRoleCount > i ? mTeamModel.teamRoles[i] : null, TeamShowState.Detail);
        }

        if (mTeamModel.teamTrumps.Count > 0)
        {
            MasterTrump.SetQuestTrump(mTeamModel.teamTrumps[0]);
        }
        else
        {
            MasterTrump.SetQuestTrump(null);
        }
        
        // The main-team tag shows only when the shown team is the main team.
        MasterTagText.gameObject.SetActiveEx(mTeamModel.team_id == PlayerModel.I.main_team_id);
        
        m_PageTips[TeamIndex].SetSelected(true);
        TeamName.text = mTeamModel.team_name;
        TotalPower.text = mTeamModel.GetTotalPower().ToString();
    }

    #region 界面点击

    /// <summary>
    /// Opens info for the first trump only, and only when the team has one.
    /// </summary>
    private void OnClickTrumpIconNew(object data)
    {
        if (mTeamModel.teamTrumps.Count > 0)
        {
            CommonInfoViewHelper.OpenTrumpInfoView(mTeamModel.teamTrumps[0]);
        }
    }

    public void OnClickConfirm()
    {
        // A team that fails CanSetMaster cannot be confirmed. Otherwise the id is stored before
        // the helper request is sent.
        if (!TeamModel.GetTeam(TeamIndex + 1).CanSetMaster())
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200022));
            return;
        }
        
        QuestRequest.TeamId = TeamIndex + 1;
        QuestRequest.ChooseHelper();
    }

    /// <summary>
    /// Paging wraps: left from the first team goes to the last, and right from the last goes to the
    /// first. The old dot is deselected before the index moves.
    /// </summary>
    public void OnClickPageLeft()
    {
        m_PageTips[TeamIndex].SetSelected(false);
        TeamIndex--;
        if (TeamIndex < 0)
        {
            TeamIndex = TeamModel.GetTeamCount() - 1;
        }
        ShowTeamList();
    }

    public void OnClickPageRight()
    {
        m_PageTips[TeamIndex].SetSelected(false);
        TeamIndex++;
        if (TeamIndex > TeamModel.GetTeamCount() - 1)
        {
            TeamIndex = 0;
        }
        ShowTeamList();
    }

    public void OnEditTeamClick()
    {
        Navigation.OpenViewAsync<TeamEditView>();
    }

    #endregion

    #region 消息回调

    /// <summary>
    /// Each handler hands off to the BattleHelper jump for its battle kind.
    /// </summary>
    void __BossAct_BeginFight()
    {
        BattleHelper.JumpBattleByBossActivity();
    }
    
    void __WorldBossAct_BeginFight()
    {
        BattleHelper.JumpBattleByWorldBossActivity();
    }
    
    void __Boss_BeginFight()
    {
        BattleHelper.JumpBattleByMultyBoss();
    }
    
    void __Quest_QuestBegin()
    {
        BattleHelper.JumpBattle();
    }
    
    void __Quest_EncounterBegin()
    {
        BattleHelper.JumpBattleByEncounter();
    }

    /// <summary>
    /// TeamId is set again from the shown team. Only a quest battle with a positive RepeatBattle
    /// skips the helper view; it clears the helper, the element and the previous repeat reward,
    /// then starts the event battle at once. The Open* methods here only assign -1, so that path
    /// needs a positive count set elsewhere.
    /// </summary>
    void __Quest_ChooseHelper()
    {
        QuestRequest.TeamId = TeamIndex + 1;
        if (BattleHelper.Type == BattleHelper.BattleType.QuestBattle && BattleHelper.RepeatBattle > 0)
        {
            BattleHelper.RepeatBattleReward = null;
            QuestRequest.Helper = null;
            QuestRequest.elememt = 0;
            QuestRequest.EventBattleStart(null);
        }
        else
        {
            Navigation.OpenViewAsync<QuestHelperView>(false, ret =>
            {
                var view = ret as QuestHelperView;
                view.SetTeam(TeamIndex + 1);
            });
        }
    }

    #endregion

    #region 界面动画

    /// <summary>
    /// Pop effect: scales up to 1.1 over 0.1 seconds, then back to 1 over 0.08 seconds once the
    /// first tween completes.
    /// </summary>
    public void OnViewOpenBegan()
    {
        AniTrans.DOScale(Vector3.one * 1.1f, 0.1f).OnComplete(() =>
        {
            AniTrans.DOScale(Vector3.one, 0.08f);
        });
    }

    public void OnViewOpenEnded()
    {

    }

    public void OnViewCloseBegan()
    {
         
    }

    public void OnViewCloseEnded()
    {

    }
    
    #endregion

}
