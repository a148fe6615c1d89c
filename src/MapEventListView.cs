/*
 * Lists the events of MapExploreModel.CurrentShowingPoint, ordered by their config index. The
 * cells are clones of a hidden template and are reused across refreshes, and RefreshUI runs again
 * on the __Quest_Map handler. A click picks its entry by event type and run limits. Multi-boss
 * events (type 6) open the player's existing boss team choice, or MultyBossEntryView if there is
 * none. Other events open DailyBossView when the point or the event has a limited count, and
 * TeamChooseView.OpenWithQuest otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The events of the explore point shown (MapExploreModel.CurrentShowingPoint) that the player may
/// see, one MapEventCell each: a cell's click enters its event (TeamChooseView.OpenWithQuest, or
/// DailyBossView for an event with a limited number of runs), its info click opens MapEventInfoView.
/// </summary>
public class MapEventListView : ViewController
{
    public UIText PointName;
    public MapEventCell CellTemplate;

    private readonly List<MapEventCell> mCells = new List<MapEventCell>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    protected override void Awake()
    {
        base.Awake();
        // The template stays hidden; only its clones are shown.
        CellTemplate.gameObject.SetActiveEx(false);
        QuestUI.Group(CellTemplate, CellTemplate.LockText, "Lock");
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        MapExploreModel point = MapExploreModel.CurrentShowingPoint;
        if (point == null)
        {
            return;
        }
        PointName.SetText(point.Config.explore_tag + " " + point.Config.explore_name);
        List<MapEventModel> events = point.GetShowEvent();
        events.Sort((a, b) => a.Config.index - b.Config.index);
        for (int i = 0; i < events.Count; i++)
        {
            MapEventCell cell = GetCell(i);
            MapEventConfig config = events[i].Config;
            cell.name = "Event" + config.event_id;
            cell.gameObject.SetActiveEx(true);
            cell.Index = i;
            // config is declared inside the loop body, so each cell's callbacks keep their own
            // event rather than the last one.
            cell.ResetAction(() => OnEventClick(config), () => OpenInfo(config));
            cell.SetMapEvent(config);
        }
        // Leftover cells from a longer earlier list are hidden, not destroyed, so GetCell can
        // reuse them later.
        for (int i = events.Count; i < mCells.Count; i++)
        {
            mCells[i].gameObject.SetActiveEx(false);
        }
    }

    private MapEventCell GetCell(int index)
    {
        // Clones are made on demand until the index exists. Each goes under the template's parent
        // and gets OnCreate before first use.
        while (mCells.Count <= index)
        {
            MapEventCell cell = Instantiate(CellTemplate, CellTemplate.transform.parent);
            cell.OnCreate();
            mCells.Add(cell);
        }
        return mCells[index];
    }

    private void OnEventClick(MapEventConfig config)
    {
        MapEventModel model = MapEventModel.Get(config.event_id);
        if (config.event_type == 6)
        {
            if (MultyBossUser.MyBossDic.ContainsKey(config.event_id))
            {
                TeamChooseView.OpenWithMultyBoss(MultyBossUser.MyBossDic[config.event_id]);
            }
            else
            {
                Navigation.OpenViewAsync<MultyBossEntryView>(false, ret => (ret as MultyBossEntryView).SetConfig(config));
            }
            return;
        }
        MapExploreModel point = model.Explore;
        // -1 means no limit, and any other value sends the player to DailyBossView. For example,
        // total_count -1 with challenge_times 3 still goes there.
        if (point.total_count > -1 || config.challenge_times > -1)
        {
            Navigation.OpenViewAsync<DailyBossView>(false, ret => (ret as DailyBossView).SetModel(point, model));
            return;
        }
        TeamChooseView.OpenWithQuest(config);
    }

    private void OpenInfo(MapEventConfig config)
    {
        Navigation.OpenViewAsync<MapEventInfoView>(false, ret => (ret as MapEventInfoView).SetConfig(config));
    }

    void __Quest_Map()
    {
        RefreshUI();
    }
}
