/*
 * Dialog that shows a daily boss and the player's remaining attempts, and opens team selection for
 * it. SetModel must be called before RefreshUI, which reads the event's battle_id to show the
 * first enemy and asks the explore model for the have and limit counts. OnOkClick then uses the
 * stored limit to block or proceed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SuperScrollView;

public class DailyBossView : ViewController
{
    public UIImage bossIcon;
    public UIText bossName;
    public UIText introduce;
    public UIText haveCountText;
    public UIText countText;
    public UIText haveCount;
    public UIText count;
    public UIText tip;

    MapExploreModel m_model;
    MapEventModel m_eventModel;

    // 任务剩余数量
    int num = int.MaxValue;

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
        // Only the first enemy of the battle is shown; with no enemies the icon, name and
        // introduction keep whatever they showed before.
        List<EnemyConfig> list = BattleConfig.GetEnemeyWithBattleId(m_eventModel.Config.battle_id);
        if (list.Count > 0) 
        {
            var enemyInfo = ConfigModel<EnemyInfoConfig>.Get(list[0].enemy_info_id);
            ConfigModel<ResourcesConfig>.Get(enemyInfo.resource_id).SetBossIcon(bossIcon, false);
            bossName.text = enemyInfo.enemy_name;
            introduce.text = enemyInfo.description;
        }
        haveCountText.text = TextConfig.Tr(10102018);
        countText.text = TextConfig.Tr(10102019);

        int have;
        int _count;
        m_model.UpdateLimitCount(m_eventModel, out have, out _count);

        // Both counts at -1 mean no limit: the same fixed string fills both fields and num stays
        // at int.MaxValue, so OnOkClick never blocks.
        if (have == -1 && _count == -1)
        {
            haveCount.text = "#$15d456b6$#";
            count.text = "#$15d456b6$#";
            num = int.MaxValue;
        }
        else
        {
            haveCount.text = have.ToString();
            count.text = _count.ToString();
            num = _count;
        }

        tip.text = TextConfig.Tr(11900027);
    }

    public void SetModel(MapExploreModel model, MapEventModel eventModel)
    {
        m_model = model;
        m_eventModel = eventModel;
    }

    public void OnOkClick()
    {
        // Example: a limit count of 0 stores num 0, so the click shows a message instead of
        // opening team selection. Before any RefreshUI, num is int.MaxValue and the click always
        // proceeds.
        if(num <= 0)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200044));
            return;
        }
        TeamChooseView.OpenWithQuest(m_eventModel.Config);
    }
}
