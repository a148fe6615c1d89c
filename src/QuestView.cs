using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The quest map: one map's open explore points (a point opens its events in MapEventListView),
/// the neighbouring main maps, the map list (MapView), auto exploration (AutoQuestListView) and
/// the encounter button, shown by SMonitor.Encounter while PlayerModel.I.encounter is open.
/// </summary>
public class QuestView : ViewController
{
    /// <summary>
    /// The quest view open now, or null.
    /// </summary>
    public static QuestView currQuestView;

    public UIText MapName;
    public Button PointTemplate;
    public Button LeftBtn;
    public Button RightBtn;
    public Button MapListBtn;
    public Button AutoQuestBtn;
    public Button EncounterBtn;

    /// <summary>
    /// An auto exploration's rewards wait for the map its encounter reopens.
    /// </summary>
    private static bool sRewardAfterMap;

    private MapModel mMap;
    private readonly List<Button> mPoints = new List<Button>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    public override string ViewNameStr
    {
        get { return mMap == null ? string.Empty : mMap.Config.map_name; }
    }

    /// <summary>
    /// Shows map mapId, asking Quest/Map first when refresh is set, on the quest view already open
    /// (closing the views over it) or on a new one; exploreId above 0 also opens that point's
    /// events; callback runs once the map shows.
    /// </summary>
    public static void OpenView(int mapId, int exploreId = 0, bool needHistory = true, Callback callback = null, bool refresh = true)
    {
        if (refresh)
        {
            QuestRequest.GetMapInfo(mapId, () => Show(mapId, exploreId, needHistory, callback));
        }
        else
        {
            Show(mapId, exploreId, needHistory, callback);
        }
    }

    private static void Show(int mapId, int exploreId, bool needHistory, Callback callback)
    {
        Callback_Object init = ret =>
        {
            QuestView view = ret as QuestView;
            view.InitWithMapId(mapId);
            if (sRewardAfterMap)
            {
                sRewardAfterMap = false;
                AlertHelper.OpenAutoQuestReward();
                view.AnnounceEncounter();
            }
            if (exploreId > 0)
            {
                view.OpenPoint(MapExploreModel.Get(exploreId));
            }
            if (callback != null)
            {
                callback();
            }
        };
        if (currQuestView != null)
        {
            Navigation.CloseViewTo(currQuestView.gameObject, false);
            init(currQuestView);
            if (Navigation.CommonView != null)
            {
                Navigation.CommonView.UpdateViewName();
            }
        }
        else
        {
            Navigation.OpenViewAsync<QuestView>(needHistory, init);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        currQuestView = this;
        QuestUI.Prepare();
        PointTemplate.gameObject.SetActiveEx(false);
        LeftBtn.onClick.AddListener(() => JumpMap(mMap.PreMapModel));
        RightBtn.onClick.AddListener(() => JumpMap(mMap.NextMapModel));
        MapListBtn.onClick.AddListener(() => Navigation.OpenViewAsync<MapView>(false));
        AutoQuestBtn.onClick.AddListener(OnAutoQuestClick);
        EncounterBtn.onClick.AddListener(OnEncounterClick);
        // The monitor's object wakes after SysName is set, so Awake picks the encounter check.
        GameObject monitor = new GameObject("EncounterMonitor");
        monitor.SetActive(false);
        monitor.transform.SetParent(transform, false);
        SysMonitor sys = monitor.AddComponent<SysMonitor>();
        sys.SysName = SysMonitor.SysClassName.Encounter;
        sys.Target = EncounterBtn.gameObject;
        monitor.SetActive(true);
    }

    protected override void OnDestroy()
    {
        if (currQuestView == this)
        {
            currQuestView = null;
        }
        base.OnDestroy();
    }

    public void InitWithMapId(int mapId)
    {
        mMap = MapModel.Get(mapId);
        QuestViewHelper.last_map_id = mapId;
        mMap.SetJumpInfo();
        RefreshUI();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (mMap == null)
        {
            return;
        }
        MapName.SetText(mMap.Config.map_name);
        LeftBtn.gameObject.SetActiveEx(mMap.IsCanLeftJump);
        RightBtn.gameObject.SetActiveEx(mMap.IsCanRightJump);
        List<MapExploreModel> points = mMap.Points.FindAll(p => p.isOpen);
        points.Sort((a, b) => a.Config.index - b.Config.index);
        for (int i = 0; i < points.Count; i++)
        {
            MapExploreModel point = points[i];
            string label = point.Config.explore_tag + " " + point.Config.explore_name + (point.IsFinished() ? " *" : "");
            QuestUI.Item(mPoints, PointTemplate, i, "Point" + point.config_id, label, () => OpenPoint(point));
        }
        QuestUI.HideFrom(mPoints, points.Count);
        EncounterBattleModel encounter = PlayerModel.I.encounter;
        if (encounter != null && encounter.Config != null)
        {
            QuestUI.Label(EncounterBtn, encounter.Config.name);
        }
    }

    /// <summary>
    /// Opens the events of point (MapEventListView reads MapExploreModel.CurrentShowingPoint).
    /// </summary>
    public void OpenPoint(MapExploreModel point)
    {
        if (point == null || !point.isOpen)
        {
            return;
        }
        MapExploreModel.CurrentShowingPoint = point;
        Navigation.OpenViewAsync<MapEventListView>(true);
    }

    /// <summary>
    /// After a battle: the encounter it triggered is announced, the rewards left to show are shown.
    /// </summary>
    public void CheckCanShowRewardView()
    {
        AnnounceEncounter();
        if (RewardModel.NeedShow)
        {
            AlertHelper.OpenReward(RewardModel.Rewards);
        }
    }

    private void AnnounceEncounter()
    {
        EncounterBattleModel encounter = PlayerModel.I.encounter;
        if (encounter != null && encounter.newTrigger)
        {
            encounter.newTrigger = false;
            TextChangedView.AddChangedAndShow(encounter.Config.name);
        }
    }

    private void JumpMap(MapModel map)
    {
        if (map != null)
        {
            OpenView(map.config_id, 0, false, null, true);
        }
    }

    private void OnAutoQuestClick()
    {
        MapType type = (MapType)mMap.Config.map_type;
        Navigation.OpenViewAsync<AutoQuestListView>(false, ret => (ret as AutoQuestListView).SetMapType(type));
    }

    /// <summary>
    /// A skipped or finished auto exploration: its rewards show now, or once the map of the
    /// encounter it triggered is open (QuestRequest reopens it, closing the views over this one).
    /// </summary>
    private void OnAutoQuestEnded()
    {
        if (PlayerModel.I.encounter != null && PlayerModel.I.encounter.newTrigger)
        {
            sRewardAfterMap = true;
        }
        else
        {
            AlertHelper.OpenAutoQuestReward();
        }
    }

    private void OnEncounterClick()
    {
        EncounterBattleModel encounter = PlayerModel.I.encounter;
        if (encounter != null && encounter.IsOpen)
        {
            TeamChooseView.OpenWithEncounterBattle(encounter);
        }
    }

    void __Quest_Map()
    {
        if (mMap != null)
        {
            RefreshUI();
        }
    }

    void __Quest_SkipAutoQuest()
    {
        OnAutoQuestEnded();
    }

    void __Quest_FinishAutoQuest()
    {
        OnAutoQuestEnded();
        AutoQuestListView list = Navigation.IsReOpen<AutoQuestListView>();
        if (list != null)
        {
            list.RefreshUI();
        }
    }
}

/// <summary>
/// Rows of labelled buttons cloned from a template, as the quest views list points, events, maps,
/// roles and run lengths; and what the quest views' prefabs held that a blank prefab lacks.
/// </summary>
public static class QuestUI
{
    /// <summary>
    /// Row index of items (cloned from template when missing), named name, showing label, calling click.
    /// </summary>
    public static Button Item(List<Button> items, Button template, int index, string name, string label, UnityAction click)
    {
        while (items.Count <= index)
        {
            items.Add(Object.Instantiate(template, template.transform.parent));
        }
        Button item = items[index];
        item.name = name;
        item.gameObject.SetActiveEx(true);
        Label(item, label);
        item.onClick.RemoveAllListeners();
        item.onClick.AddListener(click);
        return item;
    }

    public static void HideFrom(List<Button> items, int count)
    {
        for (int i = count; i < items.Count; i++)
        {
            items[i].gameObject.SetActiveEx(false);
        }
    }

    public static void Label(Component target, string label)
    {
        UIText text = target.GetComponent<UIText>();
        if (text == null)
        {
            text = target.gameObject.AddComponent<UIText>();
        }
        text.SetText(label);
    }

    /// <summary>
    /// Gives the loaded prefabs of views opened from the quest map what the game's held:
    /// AutoQuestListView's grid controller (screen-sized), the event info's element icons in a group.
    /// </summary>
    public static void Prepare()
    {
        AutoQuestListView list = ViewPath.CachedPrefab<AutoQuestListView>();
        if (!(list.Grid is QuestGrid))
        {
            QuestGrid grid = list.Grid.gameObject.AddComponent<QuestGrid>();
            grid.CellPrefab = list.Grid.CellPrefab;
            grid.View = list.Grid.View;
            grid.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            Object.Destroy(list.Grid);
            list.Grid = grid;
        }
        foreach (MapEventInfoView info in new MapEventInfoView[] { ViewPath.CachedPrefab<MapEventInfoView>(), ViewPath.CachedPrefab<MapEventInfoEnterView>() })
        {
            Group(info, info.ElementIcon, "Elements");
        }
    }

    /// <summary>
    /// Puts part, when it sits right under view, in a group child of that name: a part whose
    /// parent the view toggles (MapEventInfoView's element icons, MapEventCell's lock text) sat in
    /// such a group in the game's prefab.
    /// </summary>
    public static void Group(Component view, Component part, string name)
    {
        if (part != null && part.transform.parent == view.transform)
        {
            GameObject group = new GameObject(name);
            group.transform.SetParent(view.transform, false);
            part.transform.SetParent(group.transform, false);
        }
    }
}
