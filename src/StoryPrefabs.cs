using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stands in for what the story list's, the reader's, the back-log's, the guide's and the books'
/// prefabs hold and a blank placeholder prefab lacks: the story list's five tab pages (main, role,
/// special, town, activity) and tab marks; two story icons on the main and activity pages (the
/// current story and the next); the town, role and activity lists laid out (an activity cell's
/// first part its icon); the story groups' three story slots and seven path marks; the reader's
/// three empty stage places; the guide mask's five parts and no target yet; a talk bubble's left
/// and right parts; the back-log list over the screen; the book buttons' locks hidden; each book's
/// info panel of its own kind (the memory's story button replays it) and its grid over the
/// screen; the two tabs of the prop, gift, building and explore story books; the role details'
/// four tabs and pages (the skin and voice lists on theirs, their cells named by row) and helper
/// button. Applied to the loaded view prefabs, so the views made from them have it.
/// </summary>
public static class StoryPrefabs
{
    private const int Tabs = 5;
    private const int Slots = 3;
    private const int PathMarks = 7;
    private const int MaskParts = 5;

    public static void Prepare()
    {
        RolesStoryView roles = ViewPath.CachedPrefab<RolesStoryView>();
        if (roles != null && roles.Pages.Length < Tabs)
        {
            foreach (ViewController blank in roles.Pages)
            {
                Object.Destroy(blank.gameObject);
            }
            MainStoryPage main = Part<MainStoryPage>(roles.transform, "MainStoryPage");
            main.StoryIcons = Icons(main.StoryIcons);
            RoleStoryPage role = Part<RoleStoryPage>(roles.transform, "RoleStoryPage");
            role.Grid = Grid(role.Grid);
            VELDEBEXStoryPage town = Part<VELDEBEXStoryPage>(roles.transform, "VELDEBEXStoryPage");
            town.Grid = Grid(town.Grid);
            ActivityStoryPage activity = Part<ActivityStoryPage>(roles.transform, "ActivityStoryPage");
            activity.MainRoot = Grid(activity.MainRoot);
            GameObject icon = new GameObject("Icon");
            icon.transform.SetParent(activity.MainRoot.CellPrefab.transform, false);
            icon.transform.SetAsFirstSibling();
            icon.AddComponent<UIImage>();
            activity.SingleSubRoot.StoryIcons = Icons(activity.SingleSubRoot.StoryIcons);
            roles.Pages = new ViewController[] { main, role, Part<RoleStoryPage>(roles.transform, "SpecialStoryPage"), town, activity };
            roles.BtnAnis = Pad(roles.BtnAnis, Tabs, roles.transform);
        }
        StoryView story = ViewPath.CachedPrefab<StoryView>();
        if (story != null)
        {
            Groups(story.Page.FirstGroup, story.Page.SecondGroup, story.Page.ThirdGroup);
        }
        RoleStoryDetailsBookView book = ViewPath.CachedPrefab<RoleStoryDetailsBookView>();
        if (book != null)
        {
            Groups(book.FirstGroup, book.SecondGroup, book.ThirdGroup);
        }
        YLAVGView reader = ViewPath.CachedPrefab<YLAVGView>();
        if (reader != null)
        {
            foreach (AVG.Live2DRole slot in new[] { reader.LeftRole, reader.CenterRole, reader.RightRole })
            {
                if (slot.Live2d != null)
                {
                    slot.Live2d.transform.SetParent(null);
                    Object.Destroy(slot.Live2d.gameObject);
                    slot.Live2d = null;
                }
            }
        }
        BubbleAVGView bubble = ViewPath.CachedPrefab<BubbleAVGView>();
        if (bubble != null && bubble.Mask.Masks.Length < MaskParts)
        {
            Sides(bubble.TipTalk);
            Sides(bubble.ReadyCell);
            bubble.Mask.Masks = Pad(bubble.Mask.Masks, MaskParts, null);
            bubble.Mask.Target.SetParent(null);
            Object.Destroy(bubble.Mask.Target.gameObject);
            bubble.Mask.Target = null;
        }
        BookView books = ViewPath.CachedPrefab<BookView>();
        if (books != null)
        {
            foreach (GameObject locked in new[] { books.RoleLockGo, books.BuildLockGo, books.TrumpLockGo, books.MonsterrLockGo, books.StoryLockGo,
                books.MatLockGo, books.CookLockGo, books.OtherLockGo })
            {
                locked.SetActive(false);
            }
        }
        foreach (KeyValuePair<System.Type, System.Type> pair in BookInfos)
        {
            Book(pair.Key, pair.Value);
        }
        foreach (System.Type tabbed in new[] { typeof(PropBookView), typeof(GiftBookView), typeof(BuildingBookView), typeof(ExploreStoryBookView) })
        {
            Transform root = Resources.Load<GameObject>(ViewPath.GetViewPath(tabbed.Name).Replace("Prefabs/", "UI/")).transform;
            if (root.Find("Tabs") == null)
            {
                TabHeader tabs = Add(root, "Tabs").AddComponent<TabHeader>();
                tabs.HeadPrefab = Add(tabs.transform, "Head");
                tabs.TabTargets = new[] { new TabTarget { TabHeadString = "0" }, new TabTarget { TabHeadString = "1" } };
                for (int i = tabs.transform.childCount - 1; i > 0; i--)
                {
                    GameObject head = tabs.transform.GetChild(i).gameObject;
                    head.transform.SetParent(null);
                    Object.Destroy(head);
                }
            }
        }
        RoleDetailsBookView details = ViewPath.CachedPrefab<RoleDetailsBookView>();
        if (details != null && details.AreaItems.Length < Tabs - 1)
        {
            details.AreaItems = Pad(details.AreaItems, Tabs - 1, details.transform);
            details.TabHeader.gameObject.AddComponent<TabTitles>().Titles = System.Enum.GetNames(typeof(RoleDetailsBookTab));
            details.RoleVoiceGridView.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            details.RoleVoiceGridView.CellPrefab.AddComponent<CellName>();
            details.GridView.CellPrefab.AddComponent<CellName>();
            details.GridView.transform.SetParent(details.AreaItems[(int)RoleDetailsBookTab.Appearance].transform, false);
            details.RoleVoiceGridView.transform.SetParent(details.AreaItems[(int)RoleDetailsBookTab.Voice].transform, false);
            PrefabCall.Wire(Add(details.transform, "HelperBtn"), details, "SetToHelper");
        }
        BacklogView log = ViewPath.CachedPrefab<BacklogView>();
        if (log != null)
        {
            log.vlctlr.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }

    /// <summary>
    /// The current story's icon and the next one's; a town story's icon shows no role.
    /// </summary>
    private static MainStoryIcon[] Icons(MainStoryIcon[] icons)
    {
        icons[0].RoleGo.transform.SetParent(null);
        Object.Destroy(icons[0].RoleGo);
        icons[0].RoleGo = null;
        return Pad(icons, 2, null);
    }

    /// <summary>
    /// A story group's slots (with their names; hidden until set) and path marks (hidden until the path is drawn);
    /// the middle group is the hidden template of the groups between the first and the last.
    /// </summary>
    private static void Groups(params GroupStoryIcon[] groups)
    {
        foreach (GroupStoryIcon group in groups)
        {
            if (group != null && (group.StoryIconGroups == null || group.StoryIconGroups.Length < Slots))
            {
                group.StoryIconGroups = Pad(group.StoryIconGroups, Slots, group.transform);
                foreach (SubStoryIcon slot in group.StoryIconGroups)
                {
                    if (slot.NameText == null)
                    {
                        GameObject name = new GameObject("NameText");
                        name.transform.SetParent(slot.transform, false);
                        slot.NameText = name.AddComponent<UIText>();
                    }
                    slot.gameObject.SetActive(false);
                }
                group.Paths = Pad(group.Paths, PathMarks, group.transform);
                foreach (GameObject path in group.Paths)
                {
                    path.SetActive(false);
                }
            }
        }
        groups[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// A talk bubble's left (0) and right (1) root, each holding its head and text.
    /// </summary>
    private static void Sides(AVGTalkCell cell)
    {
        if (cell != null && cell.GetType() == typeof(AVGTalkCell) && cell.Root.Length < 2)
        {
            cell.Root = Pad(cell.Root, 2, cell.transform);
            cell.Head = Pad(cell.Head, 2, cell.transform);
            cell.Str = Pad(cell.Str, 2, cell.transform);
            for (int i = 0; i < 2; i++)
            {
                cell.Head[i].transform.SetParent(cell.Root[i].transform, false);
                cell.Str[i].transform.SetParent(cell.Root[i].transform, false);
            }
        }
    }

    /// <summary>
    /// Each book's info panel as the code casts it.
    /// </summary>
    private static readonly Dictionary<System.Type, System.Type> BookInfos = new Dictionary<System.Type, System.Type>
    {
        { typeof(RoleBookView), typeof(RoleBookInfoView) },
        { typeof(RoleDetailsBookView), typeof(RoleBookInfoView) },
        { typeof(MonsterBookView), typeof(MonsterBookInfoView) },
        { typeof(PropBookView), typeof(PropBookInfoView) },
        { typeof(GiftBookView), typeof(PropBookInfoView) },
        { typeof(MemoryBookView), typeof(MemoryBookInfoView) },
        { typeof(TrumpBookView), typeof(TrumpBookInfoView) },
        { typeof(BuildingBookView), typeof(BuildingBookInfoView) },
        { typeof(StoryBookView), typeof(StoryBookInfoView) },
        { typeof(MainStoryBookView), typeof(StoryBookInfoView) },
        { typeof(RoleStoryBookView), typeof(StoryBookInfoView) },
        { typeof(ExploreStoryBookView), typeof(StoryBookInfoView) },
        { typeof(BYTownStoryBookView), typeof(StoryBookInfoView) },
        { typeof(ActivityStoryBookView), typeof(StoryBookInfoView) },
    };

    /// <summary>
    /// A book's info panel of the type its code casts it to (the placeholder makes the field's
    /// base type), and its grid over the screen.
    /// </summary>
    private static void Book(System.Type view, System.Type info)
    {
        GameObject prefab = Resources.Load<GameObject>(ViewPath.GetViewPath(view.Name).Replace("Prefabs/", "UI/"));
        Component book = prefab.GetComponent(view);
        System.Reflection.FieldInfo field = view.GetField("BookInfoView");
        Component old = field.GetValue(book) as Component;
        if (old == null || old.GetType() == info)
        {
            return;
        }
        old.transform.SetParent(null);
        Object.Destroy(old.gameObject);
        Component panel = Blank(book.transform, "BookInfoView", info);
        field.SetValue(book, panel);
        MemoryBookInfoView memory = panel as MemoryBookInfoView;
        if (memory != null)
        {
            PrefabCall.Wire(memory.storyBtn, memory, "GoStory");
        }
        TableViewController grid = view.GetField("GridView").GetValue(book) as TableViewController;
        grid.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    private static GameObject Add(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// A blank prefab of T's own made a child of root under that name.
    /// </summary>
    private static T Part<T>(Transform root, string name) where T : Component
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/" + typeof(T).Name), root);
        go.name = name;
        return go.GetComponent<T>();
    }

    /// <summary>
    /// A list typed as the base TableViewController (which lays out no cells) as a one-column grid
    /// over the screen.
    /// </summary>
    private static TableViewController Grid(TableViewController table)
    {
        table.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        if (table is GridListController)
        {
            return table;
        }
        GridListController grid = table.gameObject.AddComponent<GridListController>();
        grid.CellPrefab = table.CellPrefab;
        grid.View = table.View;
        Object.Destroy(table);
        return grid;
    }

    /// <summary>
    /// The array grown to count elements: copies of the first beside it (blank ones under parent
    /// when it is empty), named with their index; cells get it as their Index.
    /// </summary>
    private static T[] Pad<T>(T[] items, int count, Transform parent) where T : Object
    {
        List<T> list = new List<T>();
        if (items != null)
        {
            list.AddRange(items);
        }
        string name = list.Count > 0 ? list[0].name.TrimEnd('0') : typeof(T).Name;
        while (list.Count < count)
        {
            T copy;
            if (list.Count > 0)
            {
                copy = Object.Instantiate(list[0], Transform(list[0]).parent);
            }
            else if (typeof(T) == typeof(GameObject))
            {
                copy = new GameObject(name) as T;
                (copy as GameObject).transform.SetParent(parent, false);
            }
            else
            {
                copy = Blank(parent, name, typeof(T)) as T;
            }
            copy.name = name + list.Count;
            TableViewCell cell = copy as TableViewCell;
            if (cell != null)
            {
                cell.Index = list.Count;
            }
            list.Add(copy);
        }
        return list.ToArray();
    }

    /// <summary>
    /// A blank object carrying the component (its blank prefab's, for a game type).
    /// </summary>
    private static Component Blank(Transform root, string name, System.Type type)
    {
        GameObject prefab = Resources.Load<GameObject>("UI/" + type.Name);
        GameObject go = prefab.GetComponent(type) != null ? Object.Instantiate(prefab, root) : new GameObject(name);
        go.transform.SetParent(root, false);
        go.name = name;
        Component c = go.GetComponent(type);
        return c != null ? c : go.AddComponent(type);
    }

    private static Transform Transform(Object item)
    {
        GameObject go = item as GameObject;
        return go != null ? go.transform : (item as Component).transform;
    }

    /// <summary>
    /// The tabs a tab control's prefab held, bound when the view is made (in place of the blank
    /// entry a placeholder may carry): one per title, its page chosen by the view's OnTabChanged.
    /// </summary>
    public class TabTitles : MonoBehaviour
    {
        public string[] Titles;

        private void Awake()
        {
            TabControl tabs = GetComponent<TabControl>();
            tabs.TabEntrys.Clear();
            foreach (string title in Titles)
            {
                tabs.TabEntrys.Add(new TabControlEntry(title));
            }
        }
    }

    /// <summary>
    /// A list cell named after its row ("Cell0", "Cell1"...), so that each can be told apart.
    /// </summary>
    public class CellName : MonoBehaviour
    {
        private void LateUpdate()
        {
            name = "Cell" + GetComponent<TableViewCell>().Index;
        }
    }
}
