using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Stands in for what the inspector wired in the prefabs of the role, team, trump, memory, sort and
/// warehouse views and a blank placeholder lacks: buttons calling methods not named On...Click
/// (next role, set as helper, sort...), the nickname field's end of edit, the sort dialog's tab
/// handlers, the parts the code counts on (a role's three memory slots, a team's five role slots, a
/// memory's four stars, a helper trump slot per element, the warehouse's item tabs), and lists laid
/// out as screen-sized grids of ListColumns columns with whole cell templates (a list field typed as
/// the base TableViewController lays out no cells). NavigateController applies it to each view it
/// opens.
/// </summary>
public static class ViewLinks
{
    /// <summary>
    /// The warehouse tabs, in the order WareHouseListView.OnTabChanged reads them.
    /// </summary>
    private static readonly ItemModelType[] WareHouseTabs =
    {
        ItemModelType.UpgradeStuff, ItemModelType.Fragment, ItemModelType.Enhance, ItemModelType.Material, ItemModelType.Key,
        ItemModelType.Other,
    };

    private const int ListColumns = 5;

    /// <summary>
    /// Star images of a memory's rarity (MemoryInfoView places up to four).
    /// </summary>
    private const int Stars = 4;

    public static void Apply(ViewController view)
    {
        RoleInfoView info = view as RoleInfoView;
        if (info != null)
        {
            Link(info.HelperBtn, info.SetToHelper);
            Link(info.LastRoleBtn, info.ShowLastRole);
            Link(info.NextRoleBtn, info.ShowNextRole);
            Link(info.SkillPageBtn, info.ShowSkillPage);
            Link(info.FavoPageBtn, info.ShowFavoPage);
            Link(info.Icon, info.ShowFullPic);
            info.SkillPageBtn.GetOrAddComponent<UIImage>();
            info.FavoPageBtn.GetOrAddComponent<UIImage>();
            info.NickName.onEndEdit.AddListener(info.OnEditNickName);
            info.MemoryIcons = Pad(info.MemoryIcons, 3);
            Nest(info.AwakeLvText, "AwakeLv");
        }
        else if (view is RoleListView)
        {
            Link(Add(view, "SortBtn"), ((RoleListView)view).Sort);
            Grid(((RoleListView)view).GridListView);
        }
        else if (view is MemoryView)
        {
            Link(Add(view, "SortBtn"), ((MemoryView)view).Sort);
            ((MemoryView)view).Grid = Grid(((MemoryView)view).Grid);
        }
        else if (view is MemoryInfoView)
        {
            MemoryInfoView memory = (MemoryInfoView)view;
            memory.Grid = Grid(memory.Grid);
            memory.Starts = new List<UIImage>(Pad(memory.Starts.ToArray(), Stars));
        }
        else if (view is RoleSelectView)
        {
            RoleSelectView select = (RoleSelectView)view;
            select.RoleView.name = "HTableView";
            Grid(select.RoleView);
            Grid(select.SortOptionView);
            Link(Add(view, "OptionBtn"), select.OptionSelect);
            Link(Add(view, "SortBtn"), select.SortSelect);
        }
        else if (view is TeamChooseView)
        {
            ((TeamChooseView)view).Roles = Pad(((TeamChooseView)view).Roles, TeamEditView.RoleMax);
        }
        else if (view is TrumpBatchView)
        {
            Grid(((TrumpBatchView)view).SelectedPage.Grid);
            Grid(((TrumpBatchView)view).GetPage.Gird);
        }
        else if (view is SortView)
        {
            SortView sort = (SortView)view;
            Relay(sort.Sort1Type, sort.OnClickTab1);
            Relay(sort.Sort2Type, sort.OnClickTab2);
        }
        else if (view is WareHouseListView)
        {
            TabHeader tabs = Add(view, "Tabs").AddComponent<TabHeader>();
            tabs.HeadPrefab = Add(tabs, "Head");
            TabTarget[] targets = new TabTarget[WareHouseTabs.Length];
            for (int i = 0; i < targets.Length; i++)
            {
                targets[i] = new TabTarget { TabHeadString = WareHouseTabs[i].ToString() };
            }
            tabs.TabTargets = targets;
            Grid(((WareHouseListView)view).GridListView);
        }
        WareHouseTrumpPage trumps = view.GetComponentInChildren<WareHouseTrumpPage>(true);
        if (trumps != null)
        {
            Link(Add(trumps, "SortBtn"), trumps.Sort);
            Link(trumps.Sell, trumps.OnClickBatchSell);
            Link(trumps.Broken, trumps.OnClickBatchBroken);
            Link(trumps.Ok, trumps.OnOkClick);
            Link(trumps.Cancel, trumps.OnCancelClick);
            Link(trumps.BatchChooseBtn, trumps.BatchChoose);
            Grid(trumps.GridListView);
        }
        PlayerTrumpPage helpers = view.GetComponentInChildren<PlayerTrumpPage>(true);
        if (helpers != null)
        {
            helpers.ElementTrumps = Pad(helpers.ElementTrumps, PlayerModel.I.HelperTrumps.Length);
            if (view is TrumpListView)
            {
                Link(Add(helpers, "MainElementBtn"), helpers.SetMainElementTrump);
            }
        }
    }

    /// <summary>
    /// The list as a screen-sized grid (a grid of the base type first becomes a GridListController).
    /// </summary>
    private static TableViewController Grid(TableViewController table)
    {
        table.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        TableViewCell cell = table.CellPrefab == null ? null : table.CellPrefab.GetComponent<TableViewCell>();
        if (cell != null && IsBlank(cell))
        {
            table.CellPrefab = Resources.Load<GameObject>("UI/" + cell.GetType().Name);
        }
        if (table is GridListController || table is HListController)
        {
            GridListController made = table as GridListController;
            if (made != null && made.ColumnCount == 1)
            {
                made.ColumnCount = ListColumns;
            }
            return table;
        }
        GameObject go = table.gameObject;
        bool active = go.activeSelf;
        go.SetActive(false);
        GridListController grid = go.AddComponent<GridListController>();
        grid.CellPrefab = table.CellPrefab;
        grid.View = table.View;
        grid.ColumnCount = ListColumns;
        Object.Destroy(table);
        go.SetActive(active);
        return grid;
    }

    private static GameObject Add(Component parent, string name)
    {
        Transform found = parent.transform.Find(name);
        if (found != null)
        {
            return found.gameObject;
        }
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Puts a field's object in a box of its own (the code shows and hides its parent).
    /// </summary>
    private static void Nest(Component field, string box)
    {
        Transform parent = field.transform.parent;
        field.transform.SetParent(Add(parent, box).transform, false);
    }

    private static void Link(Component target, UnityAction action)
    {
        if (target != null)
        {
            Link(target.gameObject, action);
        }
    }

    private static void Link(GameObject target, UnityAction action)
    {
        if (target != null)
        {
            target.GetOrAddComponent<Button>().onClick.AddListener(action);
        }
    }

    /// <summary>
    /// A tab header's selection goes to handler (a header calls OnTabChanged on the nearest object
    /// that has one).
    /// </summary>
    private static void Relay(TabHeader header, UnityAction<int, GameObject> handler)
    {
        header.GetOrAddComponent<TabRelay>().Handler = handler;
    }

    /// <summary>
    /// A cell template made past the placeholder's depth bound has its parts unset; the cell's own
    /// prefab has them.
    /// </summary>
    private static bool IsBlank(TableViewCell cell)
    {
        foreach (FieldInfo field in cell.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if (typeof(Component).IsAssignableFrom(field.FieldType) && (Component)field.GetValue(cell) == null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The array grown to count elements, copies of the first under the same parent (a cell's
    /// Index is its place).
    /// </summary>
    private static T[] Pad<T>(T[] items, int count) where T : Component
    {
        if (items.Length == 0 || items.Length >= count)
        {
            return items;
        }
        T[] all = new T[count];
        for (int i = 0; i < count; i++)
        {
            all[i] = i < items.Length ? items[i] : Object.Instantiate(items[0], items[0].transform.parent);
            all[i].name = items[0].name.TrimEnd('0') + i;
            TableViewCell cell = all[i] as TableViewCell;
            if (cell != null)
            {
                cell.Index = i;
            }
        }
        return all;
    }

    public class TabRelay : MonoBehaviour
    {
        public UnityAction<int, GameObject> Handler;

        public void OnTabChanged(int index, GameObject page)
        {
            Handler(index, page);
        }
    }
}
