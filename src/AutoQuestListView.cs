/*
 * Shows one list cell per exploration slot. Each slot is locked, empty, or holds a running or
 * finished auto quest. AutoQuestListView.RefreshUI rebuilds _cellStates from the level-up config
 * and AutoQuestModel.AutoQuestDict, then reloads the grid, which asks the view for the cell count
 * and fills each AutoQuestIcon through OnCellUpdate. Slots are keyed from 1 while grid indexes
 * start at 0, so every lookup uses cell.Index + 1. Each icon keeps its state object and redraws
 * its countdown bar every frame, and clicks go back to the view, which finishes, inspects or
 * starts a quest depending on that state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid cell for one slot; SetAutoQuest shows exactly one of the lock, empty and info groups at a
/// time.
/// </summary>
public class AutoQuestIcon : TableViewCell
{
    public UIText Name;
    public UIText RestTime;
    public UIImage RoleIcon;
    
    public GameObject InfoGo;
    public RectTransform Slider;
    public GameObject CompletedTag;
    
    public GameObject LockGo;
    public UIText LockTip;
    
    public UIText NoTip;
    public GameObject NoInfo;

    private AutoQuestCellState _autoQuestCellState;
    
    /// <summary>
    /// Keeps the state so Update can go on drawing the timer. An open slot with no quest shows the
    /// empty tip, and a locked slot shows its unlock level through LockTip.
    /// </summary>
    public void SetAutoQuest(AutoQuestCellState cellState)
    {
        _autoQuestCellState = cellState;
        if (cellState.openState)
        {
            LockGo.SetActiveEx(false);
            if (cellState.autoQuest == null)
            {
                InfoGo.SetActiveEx(false);
                NoInfo.SetActiveEx(true);
                NoTip.text = TextConfig.Tr(11600013);
            }
            else
            {
                NoInfo.SetActiveEx(false);
                InfoGo.SetActiveEx(true);
                var exploreModel = MapExploreModel.Get(_autoQuestCellState.autoQuest.explore_id);
                Name.text = exploreModel.Config.explore_tag + " " + exploreModel.Config.explore_name;
                RoleIcon.spriteInfo = RoleModel.Get(cellState.autoQuest.role_id.ToString()).GetIcon();
                // The finished tag is also set here, so a cell drawn after the end time is already
                // right before the first Update runs.
                CompletedTag.SetActiveEx(_autoQuestCellState.autoQuest.endtime <= GameTimeTool.ServerTime());
            }
        }
        else
        {
            InfoGo.SetActiveEx(false);
            NoInfo.SetActiveEx(false);
            LockGo.SetActiveEx(true);
            LockTip.text = TextConfig.Tr(11600011, cellState.Level);
        }
    }

    public void OnClickGo()
    {
        OnCellClick();
    }

    /// <summary>
    /// Per-frame work runs only for open slots that hold a quest; locked or empty cells leave the
    /// bar and text untouched.
    /// </summary>
    private void Update()
    {
        if (_autoQuestCellState == null)
            return;
        
        if (!_autoQuestCellState.openState || _autoQuestCellState.autoQuest == null)
            return;
        
        var timeRest = _autoQuestCellState.autoQuest.endtime - GameTimeTool.ServerTime();
        if (timeRest <= 0)
        {
            Slider.anchorMax = Vector2.one;
            RestTime.text = TextConfig.Tr(11600002);
            CompletedTag.SetActiveEx(true);
        }
        else
        {
            // Progress is the elapsed share of the slot's duration. With timeStep 3600 and 900
            // seconds left, ratio is 1 - 900/3600 = 0.75, so anchorMax.x fills three quarters of
            // the bar. timeStep is a float, so the division keeps the fraction.
            var ratio = 1f - timeRest / _autoQuestCellState.timeStep;
            Slider.anchorMax = new Vector2(ratio, 1);
            RestTime.text = TextConfig.Tr(11600012) + GameTimeTool.GetCDTimeStr(timeRest);
        }
    }
}

/// <summary>
/// Data source for the auto quest grid; it owns the per-slot state map and routes cell clicks and
/// long presses.
/// </summary>
public class AutoQuestListView : ViewController, ITableViewDataSource
{
    public TableViewController Grid;

    /// <summary>
    /// Set through SetMapType and passed on to CanAutoQuestView when an empty open slot is clicked.
    /// </summary>
    private MapType _mapType;
    
    /// <summary>
    /// Keyed by map_explore values from the level-up config, which are read as 1-based slot
    /// numbers.
    /// </summary>
    private Dictionary<int, AutoQuestCellState> _cellStates = new Dictionary<int, AutoQuestCellState>();
    
    public override ViewQueue MyViewQueue { get { return ViewQueue.DialogView; } }

    public override AidViewType MyAidType { get { return AidViewType.None; } }

    public void SetMapType(MapType mapType)
    {
        _mapType = mapType;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        // The states must be rebuilt before Reload, because the grid reads both the count and the
        // cell data from _cellStates.
        ResetDate();
        Grid.Reload();
    }

    /// <summary>
    /// Builds the slot states in three steps. First it sorts the durations, then it makes one state
    /// per map_explore value with its lowest unlock level, then it places the running quests into
    /// slots 1, 2, 3 in dictionary enumeration order.
    /// </summary>
    private void ResetDate()
    {
        // MapExploreTime keys are parsed with ToInt and sorted ascending, so time_index picks by
        // rank. Keys 7200 and 3600 give [3600, 7200], and time_index 0 then means 3600.
        var timeLevel = new int[ConfigModel<GameConfigConfig>.User.MapExploreTime.Count];
        var timeIndex = 0;
        foreach (var pair in ConfigModel<GameConfigConfig>.User.MapExploreTime)
        {
            timeLevel[timeIndex] = pair.Key.ToInt();
            timeIndex++;
        }
        System.Array.Sort(timeLevel);
        
        _cellStates.Clear();
        // Several level rows can share one map_explore value; CheckLevel keeps the lowest level
        // among them as that slot's unlock level.
        foreach (var pair in ConfigModel<UserLvupConfig>.Datas)
        {
            var lvupConfig = pair.Value;
            if (_cellStates.ContainsKey(lvupConfig.map_explore))
            {
                _cellStates[lvupConfig.map_explore].CheckLevel(lvupConfig.level_id);
            }
            else
            {
                var cellState = new AutoQuestCellState();
                cellState.CheckLevel(lvupConfig.level_id);
                _cellStates[lvupConfig.map_explore] = cellState;
            }
        }

        var cellStateCount = _cellStates.Count;
        var maxIndex = 0;
        // The nth quest goes to slot n whatever its explore_id, so this lookup expects keys 1 up
        // to the quest count to exist in _cellStates.
        foreach (var pair in AutoQuestModel.AutoQuestDict)
        {
            maxIndex++;
            _cellStates[maxIndex].autoQuest = pair.Value;
            _cellStates[maxIndex].timeStep = timeLevel[_cellStates[maxIndex].autoQuest.time_index];
        }
        
        //将之前的清空
        if (maxIndex < cellStateCount)
        {
            for (var i = maxIndex + 1; i <= cellStateCount; i++)
            {
                _cellStates[i].autoQuest = null;
            }
        }
    }

    /// <summary>
    /// Every cell has the same fixed size.
    /// </summary>
    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(464, 220);
    }

    public int OnCellCountGet(TableViewController table)
    {
        return _cellStates.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as AutoQuestIcon).SetAutoQuest(_cellStates[cell.Index + 1]);
    }

    /// <summary>
    /// Clicks on locked slots do nothing. A finished quest sends the finish request for its
    /// explore_id, a running one opens its overview, and an empty open slot opens CanAutoQuestView
    /// for the stored map type.
    /// </summary>
    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        var cellState = _cellStates[cell.Index + 1];
        if (cellState.openState)
        {
            if (cellState.autoQuest != null)
            {
                if (cellState.autoQuest.endtime <= GameTimeTool.ServerTime())
                {
                    QuestRequest.explore_id = cellState.autoQuest.explore_id;
                    QuestRequest.FinishAutoQuest();
                }
                else
                {
                    Navigation.OpenViewAsync<AutoQuestOverView>(false, ret =>
                    {
                        var view = ret as AutoQuestOverView;
                        view.SetQuestInfo(cellState.autoQuest.explore_id);
                    });;
                }
            }
            else
            {
                Navigation.OpenViewAsync<CanAutoQuestView>(ViewHideType.HideTop, delegate(object ret)
                {
                    (ret as CanAutoQuestView).SetMapType(_mapType);
                });
            }
        }
    }

    /// <summary>
    /// A long press only opens the overview, for any open slot with a quest, whether it is finished
    /// or not.
    /// </summary>
    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        var cellState = _cellStates[cell.Index + 1];
        if (cellState.openState && cellState.autoQuest != null)
        {
            Navigation.OpenViewAsync<AutoQuestOverView>(false, ret =>
            {
                var view = ret as AutoQuestOverView;
                view.SetQuestInfo(cellState.autoQuest.explore_id);
            });;
        }
    }
}
