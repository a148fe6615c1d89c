using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The events of the explore point shown (MapExploreModel.CurrentShowingPoint) that the player may
/// see, one MapEventCell each: a cell enters its event (TeamChooseView.OpenWithQuest, or
/// DailyBossView for an event with a limited number of runs), its Info child opens MapEventInfoView.
/// </summary>
public class MapEventListView : ViewController
{
    public UIText PointName;
    public MapEventCell CellTemplate;
    public Button CloseBtn;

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
        CellTemplate.gameObject.SetActiveEx(false);
        // A blank prefab gives the cell's [HideInInspector] links objects of their own; the game's
        // prefab leaves them empty.
        foreach (Component link in new Component[] { CellTemplate.tableViewController, CellTemplate.rectTransform })
        {
            if (link != null && link.transform != CellTemplate.transform)
            {
                link.transform.SetParent(null);
                Destroy(link.gameObject);
            }
        }
        CellTemplate.tableViewController = null;
        CellTemplate.rectTransform = null;
        CloseBtn.onClick.AddListener(OnCloseClick);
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
            cell.ResetAction(() => OnEventClick(config), () => OpenInfo(config));
            cell.SetMapEvent(config);
        }
        for (int i = events.Count; i < mCells.Count; i++)
        {
            mCells[i].gameObject.SetActiveEx(false);
        }
    }

    /// <summary>
    /// A clone of the template: clicking it is the cell's click, its Info child the info click, and
    /// its lock text sits on a Lock child that the cell shows only while the event is locked.
    /// </summary>
    private MapEventCell GetCell(int index)
    {
        while (mCells.Count <= index)
        {
            MapEventCell cell = Instantiate(CellTemplate, CellTemplate.transform.parent);
            cell.OnCreate();
            cell.gameObject.AddComponent<Button>().onClick.AddListener(cell.OnCellClick);
            GameObject info = new GameObject("Info");
            info.transform.SetParent(cell.transform, false);
            info.AddComponent<Button>().onClick.AddListener(cell.OnInfoClick);
            QuestUI.Group(cell, cell.LockText, "Lock");
            mCells.Add(cell);
        }
        return mCells[index];
    }

    private void OnEventClick(MapEventConfig config)
    {
        MapEventModel model = MapEventModel.Get(config.event_id);
        if (!model.CanShow())
        {
            TextChangedView.AddChangedAndShow(config.GetCondText());
            return;
        }
        if (config.event_type == 6)
        {
            if (MultyBossUser.MyBossDic.ContainsKey(config.event_id))
            {
                TeamChooseView.OpenWithMultyBoss(MultyBossUser.MyBossDic[config.event_id]);
            }
            return;
        }
        MapExploreModel point = model.Explore;
        if (point.total_count > -1 || config.challenge_times > -1)
        {
            Navigation.OpenViewAsync<DailyBossView>(false, ret =>
            {
                DailyBossView view = ret as DailyBossView;
                view.SetModel(point, model);
                QuestUI.MethodButton(view, "OnOkClick", () => { view.OnOkClick(); QuestUI.WireBattleEntry(); });
                QuestUI.MethodButton(view, "OnCloseClick", view.OnCloseClick);
            });
            return;
        }
        TeamChooseView.OpenWithQuest(config);
        QuestUI.WireBattleEntry();
    }

    private void OpenInfo(MapEventConfig config)
    {
        Navigation.OpenViewAsync<MapEventInfoView>(false, ret =>
        {
            MapEventInfoView view = ret as MapEventInfoView;
            view.SetConfig(config);
            QuestUI.MethodButton(view, "OnCloseClick", view.OnCloseClick);
            QuestUI.Group(view, view.ElementIcon, "Elements");
        });
    }

    void __Quest_Map()
    {
        RefreshUI();
    }
}
