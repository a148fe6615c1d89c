using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stands in for what the events' view prefabs hold and a blank placeholder prefab lacks: the home banner's page
/// has an image; the rank views have a world and a friend tab and their own row is a rank cell; the collect reward
/// cells can be taken by the player; the collect dialog's count input calls InputChange; the events' lists lay
/// their cells out (a GridListController the size of the screen), including the lists the raid boss's history and
/// reward views hold without a field; the raid boss's finish and invite views have its three invite choices. Applied
/// to the loaded prefabs, so the views made from them have it; idempotent.
/// </summary>
public static class EventPrefabs
{
    private static readonly Vector2 ScreenSize = new Vector2(Utils.DesignWidth, Utils.DesignHeight);
    /// <summary>The raid boss's invite kinds: friends, players of the level, everyone.</summary>
    private const int Invites = 3;

    public static void Prepare()
    {
        HomeView home = ViewPath.CachedPrefab<HomeView>();
        PageViewController banner = home == null ? null : home.OperateActivityUI.Page;
        if (banner != null && banner.PagePrefab.GetComponentInChildren<UIImage>(true) == null)
        {
            // The page template sits in the banner, so that each banner has its own (the page view hides it).
            banner.PagePrefab.transform.SetParent(banner.transform, false);
            Part(banner.PagePrefab.transform, "Icon").AddComponent<UIImage>();
        }
        WorldBossActRankView worldRank = ViewPath.CachedPrefab<WorldBossActRankView>();
        if (worldRank != null && worldRank.TabControl.TabEntrys.Count == 0)
        {
            worldRank.TabControl.TabEntrys = Tabs();
            worldRank.TableView = Grid(worldRank.TableView, 1);
            worldRank.SelfRankCell = Cell<WorldBossActRankCell>(worldRank, worldRank.SelfRankCell);
        }
        CollectActRankView collectRank = ViewPath.CachedPrefab<CollectActRankView>();
        if (collectRank != null && collectRank.TabControl.TabEntrys.Count == 0)
        {
            collectRank.TabControl.TabEntrys = Tabs();
            collectRank.TableView = Grid(collectRank.TableView, 1);
            collectRank.SelfRankCell = Cell<CollectActRankCell>(collectRank, collectRank.SelfRankCell);
        }
        CollectActInfoView collect = ViewPath.CachedPrefab<CollectActInfoView>();
        if (collect != null && !(collect.TableView is GridListController))
        {
            collect.TableView = Grid(collect.TableView, 1);
        }
        CollectActRewardView reward = ViewPath.CachedPrefab<CollectActRewardView>();
        if (reward != null && !(reward.TableView is GridListController))
        {
            reward.TableView = Grid(reward.TableView, 1);
            reward.TableView.CellPrefab.GetComponent<CollectActRewardCell>().CanSelfGather = true;
        }
        CollectConfirmView collectConfirm = ViewPath.CachedPrefab<CollectConfirmView>();
        if (collectConfirm != null)
        {
            PrefabInputCall.Wire(collectConfirm.CountInput, collectConfirm, "InputChange");
        }
        WorldBossActInfoView world = ViewPath.CachedPrefab<WorldBossActInfoView>();
        if (world != null && !(world.TableView is GridListController))
        {
            world.TableView = Grid(world.TableView, 5);
        }
        MultyBossFinishedView finished = ViewPath.CachedPrefab<MultyBossFinishedView>();
        if (finished != null && finished.Toggles.Length < Invites)
        {
            finished.Toggles = Pad(finished.Toggles, Invites);
        }
        MultyBossSendView send = ViewPath.CachedPrefab<MultyBossSendView>();
        if (send != null && send.SelectImgs.Length < Invites)
        {
            // A choice's look: its graphic holds the unsent mark and the check.
            UnityEngine.UI.Toggle first = send.SelectImgs[0];
            if (first.image == null)
            {
                first.image = Part(first.transform, "Graphic").AddComponent<UnityEngine.UI.Image>();
            }
            Part(first.image.transform, "Unsent");
            Part(first.image.transform, "Check");
            send.SelectImgs = Pad(send.SelectImgs, Invites);
            send.Sended = Pad(send.Sended, Invites);
        }
        HeldList<MultyBossHistoryView, MultyBossHistoryCell>();
        HeldList<MultyBossRewardView, ResourceIcon>();
    }

    /// <summary>
    /// A list the view's prefab holds without a field (the view is its data source): a grid of TCell cells.
    /// </summary>
    private static void HeldList<TView, TCell>() where TView : ViewController where TCell : TableViewCell
    {
        TView view = ViewPath.CachedPrefab<TView>();
        if (view == null || view.GetComponentInChildren<GridListController>(true) != null)
        {
            return;
        }
        string path = "UI/Events/" + typeof(TView).Name + "/";
        GameObject list = Resources.Load<GameObject>(path + "GridListController");
        list.transform.SetParent(view.transform, false);
        GridListController grid = list.GetComponent<GridListController>();
        if (grid.View != null)
        {
            grid.View.gameObject.SetActive(false);
        }
        grid.View = view;
        grid.CellPrefab = Resources.Load<GameObject>(path + typeof(TCell).Name);
        Fit(grid);
    }

    /// <summary>
    /// The prefab's list laid out as a grid: a GridListController in place of the blank base list, taking its data
    /// source and a cell of its template's type.
    /// </summary>
    private static TableViewController Grid(TableViewController list, int columns)
    {
        GridListController grid = list.gameObject.AddComponent<GridListController>();
        grid.View = list.View;
        // The cell template made at the top, so that its own parts are filled as deep as a view's.
        grid.CellPrefab = Resources.Load<GameObject>("UI/Events/" + list.View.GetType().Name + "/"
            + list.CellPrefab.GetComponent<TableViewCell>().GetType().Name);
        grid.LastPageBtn = list.LastPageBtn;
        grid.NextPageBtn = list.NextPageBtn;
        grid.ColumnCount = columns;
        Object.Destroy(list);
        Fit(grid);
        return grid;
    }

    /// <summary>
    /// A cell the view's prefab holds as the cell type its code casts it to, in place of the blank one.
    /// </summary>
    private static TableViewCell Cell<T>(ViewController view, TableViewCell blank) where T : TableViewCell
    {
        GameObject cell = Resources.Load<GameObject>("UI/Events/" + view.GetType().Name + "/" + blank.name + "/" + typeof(T).Name);
        cell.transform.SetParent(view.transform, false);
        cell.name = blank.name;
        blank.gameObject.SetActive(false);
        return cell.GetComponent<T>();
    }

    private static void Fit(TableViewController list)
    {
        list.GetComponent<RectTransform>().sizeDelta = ScreenSize;
    }

    /// <summary>
    /// Copies the first element beside it until there are count, named like it with their index.
    /// </summary>
    private static T[] Pad<T>(T[] array, int count) where T : Component
    {
        List<T> list = new List<T>(array);
        string name = array[0].name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        while (list.Count < count)
        {
            T copy = Object.Instantiate(array[0], array[0].transform.parent);
            copy.name = name + list.Count;
            list.Add(copy);
        }
        return list.ToArray();
    }

    private static List<TabControlEntry> Tabs()
    {
        return new List<TabControlEntry> { new TabControlEntry(), new TabControlEntry() };
    }

    private static GameObject Part(Transform root, string name)
    {
        Transform part = root.Find(name);
        if (part == null)
        {
            GameObject go = Resources.Load<GameObject>("UI/Events/" + root.name + "/" + name);
            go.transform.SetParent(root, false);
            part = go.transform;
        }
        return part.gameObject;
    }
}
