/*
 * Lists raid bosses for the selected tab and keeps the fight count and pager in step with them.
 * Changing tab resets both page counters and asks MultyBossRequest for that tab's list, passing
 * RefreshUI as the callback. RefreshUI then reads the tab's static list and fills one row per
 * boss. A row click looks up the boss by the same index in mBosses, so rows and bosses must come
 * from the same refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The raid boss screen, three tabs: the bosses friends asked for help with (Boss/BossFriend),
/// the world's (Boss/BossWorld) and the ones fought (Boss/BossFight), whose rewards are taken
/// here. Shows the fights left (Boss/Info), buys more (Boss/ResetFightCount) and searches a boss
/// by id. A boss's row opens it (MultyBossEnterView), or its reward when one waits.
/// </summary>
public class MultyBossView : ViewController
{
    public TabControl Tabs;
    public UIText CountText;
    public Button BuyBtn;
    public Button SearchBtn;
    public Button LastPageBtn;
    public Button NextPageBtn;
    public ListRowCell BossRow;

    private readonly List<ListRowCell> mRows = new List<ListRowCell>();
    private List<MultyBossModel> mBosses = new List<MultyBossModel>();
    private int mTab;

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    protected override void Awake()
    {
        base.Awake();
        // There are three empty entries, one for each tab index that mTab can hold: 0 friends, 1
        // world, 2 fight.
        Tabs.TabEntrys = new List<TabControlEntry> { new TabControlEntry(), new TabControlEntry(), new TabControlEntry() };
        BuyBtn.onClick.AddListener(MultyBossRequest.BuyTimes);
        SearchBtn.onClick.AddListener(() => Navigation.OpenViewAsync<MultyBossSearchView>(false, null));
        LastPageBtn.onClick.AddListener(() => TurnPage(-1));
        NextPageBtn.onClick.AddListener(() => TurnPage(1));
    }

    public void SetTabIndex(int index)
    {
        Tabs.TabIndex = index;
    }

    public override void CheckNetwork()
    {
        MultyBossRequest.MultyBossInfo();
    }

    public void OnTabChanged(int index, GameObject page)
    {
        mTab = index;
        // Both counters are reset, so a newly chosen tab always starts at its first page.
        MultyBossRequest.MultyFriendPage = 0;
        MultyBossRequest.MultyFightPage = 0;
        LoadList();
    }

    private void LoadList()
    {
        if (mTab == 0)
        {
            MultyBossRequest.MultyBossFriend(RefreshUI);
        }
        else if (mTab == 1)
        {
            MultyBossRequest.MultyBossWorld(RefreshUI);
        }
        else
        {
            MultyBossRequest.MultyBossFight(RefreshUI);
        }
    }

    private void TurnPage(int step)
    {
        // Any tab other than 0 moves the fight page. No bound is checked here; RefreshUI only
        // shows a button when its page exists, and shows none on tab 1.
        if (mTab == 0)
        {
            MultyBossRequest.MultyFriendPage += step;
        }
        else
        {
            MultyBossRequest.MultyFightPage += step;
        }
        LoadList();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        MultyBossUser user = MultyBossUser.User;
        CountText.text = user == null ? string.Empty : user.leftCount + "/" + user.maxCount;
        // The list is picked by mTab. The world list needs a cast to the shared model type.
        List<MultyBossModel> list = mTab == 0 ? MultyBossFriendList.List : mTab == 1 ? (List<MultyBossModel>)MultyBossWorldList.List : MultyBossFightList.List;
        // A null list becomes empty, so the tab shows no rows rather than failing.
        mBosses = list ?? new List<MultyBossModel>();
        ListRowCell.Show(BossRow, mRows, mBosses.Count, OnBossClick);
        for (int i = 0; i < mBosses.Count; i++)
        {
            MultyBossModel boss = mBosses[i];
            // A boss with no source shows no name after its blood.
            string source = boss.source == null ? string.Empty : boss.source.nickname;
            mRows[i].Set(boss.BossName + " Lv." + boss.BossLevel, boss.leftBlood + "/" + boss.maxBlood + " " + source, true);
        }
        int page = mTab == 0 ? MultyBossRequest.MultyFriendPage : MultyBossRequest.MultyFightPage;
        int total = mTab == 0 ? MultyBossRequest.MultyFriendCount : MultyBossRequest.MultyFightCount;
        LastPageBtn.SetActiveEx(mTab != 1 && page > 0);
        // With NumOfPage 10 and total 25, page 1 shows Next because 20 < 25. Page 2 hides it
        // because 30 is not below 25.
        NextPageBtn.SetActiveEx(mTab != 1 && (page + 1) * MultyBossRequest.NumOfPage < total);
        ModelMgr.GetInstance().GetModel<RedDotDataModel>().SetMultyBossTabRedDot(Tabs);
    }

    private void OnBossClick(int index)
    {
        MultyBossModel boss = mBosses[index];
        // A waiting reward only matters on the fight tab. On the other tabs, a boss always opens
        // its enter view.
        if (mTab == 2 && boss.reward > 0)
        {
            MultyBossRequest.ShowReward(boss, () =>
            {
                Navigation.OpenViewAsync<MultyBossRewardView>(false, ret => (ret as MultyBossRewardView).SetModel(boss));
            });
            return;
        }
        Navigation.OpenViewAsync<MultyBossEnterView>(false, ret => (ret as MultyBossEnterView).SetModel(boss));
    }

    /// <summary>
    /// Called by name under the "__" event convention, so a Boss/Info event repaints the count and
    /// rows.
    /// </summary>
    void __Boss_Info()
    {
        RefreshUI();
    }
}
