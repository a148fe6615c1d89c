using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for what the view prefabs of the login calendar, friends, profile, message board and
/// daily activities hold and a blank placeholder prefab lacks: LoginRewardView's rows sit in a
/// scroll view under a vertical layout and each day's slot is a ResourceIcon; FriendView holds its
/// three pages (follows, fans, black list) with a tab each; the lists typed as the base
/// TableViewController (friends, search result, emotes, daily activities) are vertical lists (the
/// base lays out no cells), friend cells have a whole head; the profile's trump page has an icon
/// per element; FriendFindView's two mode images are buttons
/// (by id, by name); the message board has send, emote and back buttons, a tab per board and cell
/// buttons (like, +1, delete) with a whole emote; EmoteView shows a page of 6 group tabs; a daily
/// activity's jump button jumps. Applied to the loaded view prefabs, so the views made from them
/// have it.
/// </summary>
public static class SocialPrefabs
{
    /// <summary>
    /// Helper trump slots, one per element (PlayerModel.HelperTrumps).
    /// </summary>
    private const int HelperSlots = 5;

    /// <summary>
    /// Emote groups shown on a page of EmoteView's tabs (EmoteGroupModel).
    /// </summary>
    private const int EmoteTabs = 6;

    public static void Prepare()
    {
        LoginRewardView login = ViewPath.CachedPrefab<LoginRewardView>();
        if (login != null && login.ItemPar.parent == login.transform)
        {
            GameObject scroll = Blank("Scroll", login.transform);
            scroll.GetOrAddComponent<Image>();
            scroll.GetOrAddComponent<ScrollRect>();
            login.ItemPar.SetParent(scroll.transform, false);
            login.ItemPar.GetOrAddComponent<VerticalLayoutGroup>();
            login.horizontalGroup.transform.SetParent(login.ItemPar, false);
            ResourceIconOf(login.ItemPrefab.GetComponent<LoginRewardIconNew>().ResourceIcon);
        }
        FriendView friend = ViewPath.CachedPrefab<FriendView>();
        if (friend != null && !(friend.Views[0] is ConcernedPage))
        {
            ConcernedPage concerned = Page<ConcernedPage>(friend);
            FansPage fans = Page<FansPage>(friend);
            BlackPage black = Page<BlackPage>(friend);
            concerned.Table = List(concerned.Table);
            fans.Table = List(fans.Table);
            black.Table = List(black.Table);
            foreach (TableViewController list in new[] { concerned.Table, fans.Table, black.Table })
            {
                FriendListCell cell = list.CellPrefab.GetComponent<FriendListCell>();
                cell.Head = Whole(cell.Head, cell.Head.Icon == null);
            }
            friend.Views[0].gameObject.SetActive(false);
            friend.Views = new ViewController[] { concerned, fans, black };
            friend.Tabs.TabTargets[0].Target.SetActive(false);
            TabTarget[] tabs = new TabTarget[friend.Views.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i] = new TabTarget { TabHeadString = ((FriendViewPage)i).ToString(), Target = friend.Views[i].gameObject };
            }
            SetTabs(friend.Tabs, tabs);
        }
        FriendInfoView info = ViewPath.CachedPrefab<FriendInfoView>();
        if (info != null && info.TrumpPage.ElementTrumps.Length < HelperSlots)
        {
            List<TeamTrumpIcon> icons = new List<TeamTrumpIcon>(info.TrumpPage.ElementTrumps);
            while (icons.Count < HelperSlots)
            {
                TeamTrumpIcon icon = Object.Instantiate(icons[0], icons[0].transform.parent);
                icon.name = "ElementTrumps" + icons.Count;
                icon.Index = icons.Count;
                icons.Add(icon);
            }
            info.TrumpPage.ElementTrumps = icons.ToArray();
        }
        MessageBoardView board = ViewPath.CachedPrefab<MessageBoardView>();
        if (board != null && board.transform.Find("SendBtn") == null)
        {
            PrefabCall.Wire(Blank("SendBtn", board.transform), board, "LeaveMessage");
            PrefabCall.Wire(Blank("EmoteBtn", board.transform), board, "OpenEmote");
            PrefabCall.Wire(board.backBtn.gameObject, board, "Back");
            board.tab.TabTargets[0].Target.SetActive(false);
            Tabs(board.tab, "LeaveMessage", "Footmark");
            MessageListCell cell = board.Table.CellPrefab.GetComponent<MessageListCell>();
            PrefabCall.Wire(Blank("Like", cell.transform), cell, "Like");
            cell.emoji = Whole(cell.emoji, cell.emoji.Icon == null);
            PrefabCall.Wire(cell.addBtn.gameObject, cell, "AddOne");
            PrefabCall.Wire(cell.delBtn.gameObject, cell, "Delete");
        }
        EmoteView emote = ViewPath.CachedPrefab<EmoteView>();
        if (emote != null && emote.tabs.Length < EmoteTabs)
        {
            List<EmoteGroupIcon> tabs = new List<EmoteGroupIcon>(emote.tabs);
            while (tabs.Count < EmoteTabs)
            {
                EmoteGroupIcon tab = Object.Instantiate(tabs[0], tabs[0].transform.parent);
                tab.name = "tabs" + tabs.Count;
                tabs.Add(tab);
            }
            emote.tabs = tabs.ToArray();
            emote.Table = List(emote.Table);
        }
        DailyActivityView daily = ViewPath.CachedPrefab<DailyActivityView>();
        if (daily != null && daily.Table.GetType() == typeof(TableViewController))
        {
            daily.Table = List(daily.Table);
            DailyActivityCell cell = daily.Table.CellPrefab.GetComponent<DailyActivityCell>();
            PrefabCall.Wire(cell.jumpBtn.gameObject, cell, "Jump");
        }
        FriendResultView result = ViewPath.CachedPrefab<FriendResultView>();
        if (result != null)
        {
            result.Table = List(result.Table);
        }
        FriendFindView find = ViewPath.CachedPrefab<FriendFindView>();
        if (find != null)
        {
            PrefabCall.Wire(find.IDImage.gameObject, find, "SetIDSearch");
            PrefabCall.Wire(find.NickNameImage.gameObject, find, "SetNickNameSearch");
        }
    }

    /// <summary>
    /// Tabs with these titles and no page of their own.
    /// </summary>
    private static void Tabs(TabHeader header, params string[] titles)
    {
        TabTarget[] tabs = new TabTarget[titles.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i] = new TabTarget { TabHeadString = titles[i] };
        }
        SetTabs(header, tabs);
    }

    /// <summary>
    /// The heads are made when the view starts, not in the prefab.
    /// </summary>
    private static void SetTabs(TabHeader header, TabTarget[] tabs)
    {
        GameObject head = header.HeadPrefab;
        header.HeadPrefab = null;
        header.TabTargets = tabs;
        header.HeadPrefab = head;
    }

    /// <summary>
    /// A part too deep in the placeholder to have parts of its own, as its own prefab in its place.
    /// </summary>
    private static T Whole<T>(T part, bool partless) where T : Component
    {
        if (!partless)
        {
            return part;
        }
        GameObject whole = Object.Instantiate(Resources.Load<GameObject>("UI/" + typeof(T).Name), part.transform.parent);
        whole.name = part.name;
        part.gameObject.SetActive(false);
        return whole.GetComponent<T>();
    }

    /// <summary>
    /// A page the view's prefab holds: the page's own prefab, under the view.
    /// </summary>
    private static T Page<T>(ViewController view) where T : ViewController
    {
        GameObject page = Object.Instantiate(Resources.Load<GameObject>("UI/" + typeof(T).Name), view.transform);
        page.name = typeof(T).Name;
        return page.GetComponent<T>();
    }

    /// <summary>
    /// The vertical list a list field typed as the base TableViewController held, screen-sized.
    /// </summary>
    private static TableViewController List(TableViewController table)
    {
        if (table.GetType() != typeof(TableViewController))
        {
            return table;
        }
        VListController list = table.gameObject.AddComponent<VListController>();
        list.CellPrefab = table.CellPrefab;
        list.View = table.View;
        list.LastPageBtn = table.LastPageBtn;
        list.NextPageBtn = table.NextPageBtn;
        list.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        Object.Destroy(table);
        return list;
    }

    private static GameObject Blank(string name, Transform parent)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/" + name), parent);
        go.name = name;
        return go;
    }

    /// <summary>
    /// Makes a blank slot a ResourceIcon with the item and trump icon templates a ResourceIcon
    /// prefab has.
    /// </summary>
    private static void ResourceIconOf(GameObject slot)
    {
        if (slot.GetComponent<ResourceIcon>() != null)
        {
            return;
        }
        ResourceIcon proto = Resources.Load<GameObject>("UI/ResourceIcon").GetComponent<ResourceIcon>();
        ResourceIcon icon = slot.AddComponent<ResourceIcon>();
        icon.ItemIconPrefab = proto.ItemIconPrefab;
        icon.TrumpIconPrefab = proto.TrumpIconPrefab;
    }
}
