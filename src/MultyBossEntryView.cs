/*
 * Shows the entry dialog for a multi-boss map event. It fills the cost icons, boss details, time
 * and damage texts, and the entry-count limit from the event config, then gates the battle button
 * on those values. SetConfig must run before RefreshUI, because RefreshUI reads _mapCfg. RefreshUI
 * also stores limitNum, which OnBattleClick checks, so the click check always uses the latest
 * refresh. OnBattleClick checks the limit and the costs, then asks the server for the player's own
 * bosses before it allows team selection.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 108,114

public class MultyBossEntryView : ViewController
{
    public UIImage Title;
    public UIText BossName;
    public UIText BossInfo;
    public UIImage Element;
    public DBText Level;
    public UIText Hp;
    public GameObject LimitGo;
    public UIText haveCountText;
    public UIText countText;
    public UIText haveCount;
    public UIText count;
    public UIText Time;
    public UIText Tips;
    public UIText limitTip;

    public CostItemIcon[] Costs;

    MultipleBossConfig _bossCfg;
    MapEventConfig _mapCfg;

    public void SetConfig(MapEventConfig config)
    {
        _mapCfg = config;
    }

    public override ViewQueue MyViewQueue { get { return ViewQueue.DialogView; } }

    public override AidViewType MyAidType { get { return AidViewType.None; } }

    /// <summary>
    /// Starts at int.MaxValue, so before any refresh the zero-limit check in OnBattleClick never
    /// blocks. After a refresh it holds the limit written by UpdateLimitCount, which is -1 when
    /// there is no limit.
    /// </summary>
    int limitNum = int.MaxValue;

    public override void RefreshUI()
    {
        base.RefreshUI();

        _bossCfg = ConfigModel<MultipleBossConfig>.Get(_mapCfg.event_id);
        // A slot shows the cost at the same index only when such a cost exists and its type is not
        // None. With 3 slots and 2 costs, the third slot is hidden.
        for (int i = 0; i < Costs.Length; i++)
        {
            if (i < _mapCfg.Cost.Count && _mapCfg.Cost[i].type != CostType.None)
            {
                Costs[i].SetItemCost(_mapCfg.Cost[i]);
                Costs[i].SetActiveEx(true);
            }
            else
            {
                Costs[i].SetActiveEx(false);
            }
        }
        var enemy = _bossCfg.Boss;
        enemy.Info.SetBossTitleImage(Title);
        BossName.text = enemy.Info.enemy_name;
        BossInfo.text = enemy.Info.description;
        GameImageTool.SetElementIconAsync(Element, enemy.Info.element);
        Level.SetValues(enemy.Info.enemy_name, enemy.level);
        Hp.text = enemy.hp.ToString();

        //时间
        Time.text = TextConfig.Tr(11900016, _bossCfg.boss_time / 60);
        Tips.text = TextConfig.Tr(11900017, _bossCfg.boss_damage);

        var exploreModel = UserModel<MapExploreModel, MapExploreConfig>.Get(_mapCfg.explore_id);
        var eventModel = UserModel<MapEventModel, MapEventConfig>.Get(_mapCfg.event_id);
        int haveCount = 0;
        // UpdateLimitCount writes both counts. Only when both are -1 is the limit panel hidden and
        // the two count texts set to fixed strings; any other pair shows the numbers.
        exploreModel.UpdateLimitCount(eventModel, out haveCount, out limitNum);
        if (haveCount == -1 && limitNum == -1)
        {
            LimitGo.SetActiveEx(false);
            this.haveCount.text = "#$15d456b6$#";
            this.count.text = "#$15d456b6$#";
        }
        else
        {
            LimitGo.SetActiveEx(true);
            haveCountText.text = TextConfig.Tr(10102018);
            countText.text = TextConfig.Tr(10102019);
            this.haveCount.text = haveCount.ToString();
            this.count.text = limitNum.ToString();
        }
        limitTip.text = TextConfig.Tr(11900028);
    }

    public void OnBattleClick()
    {
        // Only a limit of exactly zero blocks the battle, so -1 (no limit) passes.
        if (limitNum == 0)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200044));
            return;
        }
        // The first cost that fails HaveEnough ends the click. A cost with a real type shows a
        // text message, while a None-typed cost opens EnergyTipView instead.
        for (int i = 0, max = _mapCfg.Cost.Count; i < max; i++)
        {
            if (_mapCfg.Cost[i].type != CostType.None)
            {
                if (!_mapCfg.Cost[i].HaveEnough())
                {
                    TextChangedView.AddChangedAndShow(TextConfig.Tr(10200096));
                    return;
                }
            }
            else
            {
                if (!_mapCfg.Cost[i].HaveEnough())
                {
                    Navigation.OpenViewAsync<EnergyTipView>();
                    return;
                }
            }
        }
        // Once the server returns the player's bosses, a finished entry for this event or no entry
        // at all opens team selection. An unfinished entry shows a message instead.
        MultyBossRequest.GetMyBoss(() =>
        {
            if (MultyBossUser.MyBossDic.ContainsKey(_mapCfg.event_id))
            {
                var model = MultyBossUser.MyBossDic[_mapCfg.event_id];
                if (model.IsFinished)
                {
                    TeamChooseView.OpenWithQuest(_mapCfg);
                }
                else
                {
                    TextChangedView.AddChangedAndShow(TextConfig.Tr(10200083));
                }
            }
            else
            {
                TeamChooseView.OpenWithQuest(_mapCfg);
            }
        }); 
    }
}
