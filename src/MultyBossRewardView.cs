/*
 * Shows a multi-boss reward dialog: a Tips variant chosen from the kill state, the last hit, and
 * damage against BossDamage, plus one table of first rewards followed by over rewards.
 * OnRewardClick sends the claim request. __Boss_Reward closes the view, shows the reward list or a
 * pending warning, and then requests fight data.
 */
#pragma warning disable 108,114,472

using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MultyBossRewardView : ViewController,ITableViewDataSource
{
    public UIText SourceName;
    public DBText BossNameLevel;
    public DBSelectText Tips;

    MultyBossModel _model;
    /// <summary>
    /// These empty Rewards are replaced in SetModel, so the table shows zero cells until it runs.
    /// </summary>
    Reward _rewards = new Reward();
    Reward _firstRewards = new Reward();

    public override ViewQueue MyViewQueue { get { return ViewQueue.DialogView; } }

    public override AidViewType MyAidType { get { return AidViewType.None; } }

    void Start()
    {
    }

    public void SetModel(MultyBossModel model)
    {
        _model = model;
        _rewards = model.overReward;
        _firstRewards = model.firstReward;
        // Tips index: 0/1 when killed by others, 3/4 when this player landed the last hit, with
        // the later index of each pair used when damage was below BossDamage; 2 when the boss is
        // still alive.
        if (_model.leftBlood <= 0)
        {
            if (!model.last)
            {
                if (model.blood < model.BossDamage)
                {
                    Tips.SetValues(1, model.blood, model.BossDamage);
                }
                else
                {
                    Tips.SetValues(0, model.blood, model.BossDamage);
                }
            }
            else
            {
                if (model.blood < model.BossDamage)
                {
                    Tips.SetValues(4, model.blood, model.BossDamage);
                }
                else
                {
                    Tips.SetValues(3, model.blood, model.BossDamage);

                }
            }
        }
        else
        {
            Tips.SetValues(2, model.blood);
        }

        // Both lists are sorted by ascending id, so icons appear in id order.
        _rewards.Sort((CRUnit u1, CRUnit u2) => { return u1.id.CompareTo(u2.id); });
        _firstRewards.Sort((CRUnit u1, CRUnit u2) => { return u1.id.CompareTo(u2.id); });

        SourceName.text = model.source.nickname;
        BossNameLevel.SetValues(model.BossName,model.BossLevel);
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return ResourceIcon.CellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
        // First rewards come first: 2 first and 3 over rewards give 5 cells, where indexes 0 and 1
        // are first rewards and indexes 2 to 4 read over rewards at index minus 2.
        return _rewards.Count + _firstRewards.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        var icon = cell as ResourceIcon;
        CRUnit unit;
        if (cell.Index < _firstRewards.Count)
        {
            unit = _firstRewards[cell.Index];
            // The extra true marks this icon as a first reward.
            icon.SetCrUnit(unit, true, true);
        }
        else
        {
            unit = _rewards[cell.Index - _firstRewards.Count];
            icon.SetCrUnit(unit, true);
        }
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        CRUnit unit;
        if (cell.Index < _firstRewards.Count)
        {
            unit = _firstRewards[cell.Index];
        }
        else
        {
            unit = _rewards[cell.Index - _firstRewards.Count];
        }
        CommonInfoViewHelper.OpenAssetInfoView(unit);
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        CRUnit unit;
        if (cell.Index < _firstRewards.Count)
        {
            unit = _firstRewards[cell.Index];
        }
        else
        {
            unit = _rewards[cell.Index - _firstRewards.Count];
        }
        CommonInfoViewHelper.OpenAssetInfoView(unit);
    }

    public void OnRewardClick()
    {
        MultyBossRequest.MultyBossReward(_model);
    }

    public void __Boss_Reward()
    {
        OnCloseClick();
        if (RewardModel.NeedShow)
        {
            ViewSequence.I.AddView<BatchRewardListView>();
        }
        else
        {
            if (!string.IsNullOrEmpty(RewardModel.NeedWarning))
            {
                TextChangedView.AddChangedAndShow(RewardModel.NeedWarning);
                // The warning is cleared after it is shown, so it appears once.
                RewardModel.NeedWarning = null;
            }
        }
        // Fight data is requested after the view closes, whichever reward branch ran.
        MultyBossRequest.MultyBossFight(null);
    }

}
