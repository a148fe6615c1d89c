using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DragonU3DSDK.Asset;
using DragonU3DSDK.Network.API;
using LitJson;
using UnityEngine;


public class RedDotDataModel : BaseDataModel
{
    #region property
    protected BindableProperty<int> bindableProperty;
    private Dictionary<RedDotMold, EventListenerDelegate> mNotifications = new Dictionary<RedDotMold, EventListenerDelegate>(new KeyEnumComparer());

    private Dictionary<RedDotMold, BindableProperty<int>> mBindablePropertyDict = new Dictionary<RedDotMold, BindableProperty<int>>(new KeyEnumComparer());
    #endregion

    private List<ItemModel> BluePrintModels = new List<ItemModel>();

    #region method
    
    public RedDotDataModel() : base()
    {
    }

    internal override void Initialization()
    {
        base.Initialization();

        // Clearing listeners here drops every observer registered before a re-initialization; they
        // must register again.
        mNotifications.Clear();
        mBindablePropertyDict.Clear();
        //init bindableproperty
        foreach (RedDotMold mold in Enum.GetValues(typeof(RedDotMold)))
        {
            SetBindablePropertyValueChanged(mold);
        }
    }

    public void RegisterObserver(RedDotMold type, EventListenerDelegate listener)
    {
        if (listener == null)
        {
            return;
        }
        lock (mNotifications)
        {
            var listeners = type.ToString();
            EventListenerDelegate event2;
            mNotifications.TryGetValue(type, out event2);
            // Adding to a null delegate gives just the listener, so the first registration needs
            // no special case.
            mNotifications[type] = event2 + listener;
        }
    }

    public void RemoveObserver(RedDotMold type, EventListenerDelegate listener)
    {
        if (listener == null)
        {
            return;
        }
        lock (mNotifications)
        {
            var listeners = type.ToString();
            EventListenerDelegate event2;
            if (mNotifications.TryGetValue(type, out event2))
            {
                // Removing the last listener leaves a null entry; OnValueChanged skips null
                // entries.
                mNotifications[type] = event2 - listener;
            }
        }
    }
    protected void OnValueChanged(RedDotMold key, int oldValue, int newValue)
    {
        if (key == RedDotMold.None)
        {
            return;
        }
        // Listeners run while the lock is held, so a listener that registers or removes observers
        // on another thread waits until dispatch ends.
        lock (this.mNotifications)
        {
            EventListenerDelegate event2;
            if (this.mNotifications.TryGetValue(key, out event2))
            {
                if (event2 == null)
                {
                    return;
                }
                try
                {
                    event2(key, oldValue, newValue);
                }
                catch (Exception exception)
                {
                    // Wraps a listener failure with the mold name and rethrows, so later listeners
                    // in the same delegate chain are not called.
                    throw new Exception(string.Concat(new object[] { "Error dispatching event", key, ": ", exception.Message, " ", exception.StackTrace }), exception);
                }
            }
        }
    }

    protected void SetBindablePropertyValueChanged(RedDotMold mold)
    {
        // Reuses the existing property for this mold, so listener rebinding in Initialization
        // never creates duplicates.
        if (!mBindablePropertyDict.TryGetValue(mold, out bindableProperty))
        {
            bindableProperty = new BindableProperty<int>(mold);
            mBindablePropertyDict.Add(mold, bindableProperty);
        }

        bindableProperty.OnValueChanged = OnValueChanged;
    }

    public void SetBindablePropertyValue(RedDotMold mold, int count)
    {
        if (mBindablePropertyDict.TryGetValue(mold, out bindableProperty))
        {
            bindableProperty.Value = count;
        }
    }

    public int GetBindablePropertyValue(RedDotMold mold)
    {
        if (mBindablePropertyDict.TryGetValue(mold, out bindableProperty))
        {
            return bindableProperty.Value;
        }

        return 0;
    }

    public void IncreaseBindablePropertyValue(RedDotMold mold, int addCount)
    {
        if (mBindablePropertyDict.TryGetValue(mold, out bindableProperty))
        {
            bindableProperty.Value = bindableProperty.Value + addCount;
        }
    }

    public void ReduceBindablePropertyValue(RedDotMold mold, int reduceCount)
    {
        if (mBindablePropertyDict.TryGetValue(mold, out bindableProperty))
        {
            bindableProperty.Value = bindableProperty.Value - reduceCount;
        }
    }

    public void BindablePropertyTrigger(RedDotMold mold)
    {
        if (mBindablePropertyDict.TryGetValue(mold, out bindableProperty))
        {
            bindableProperty.Trigger();
        }
    }

    public void TriggerTownRedDot()
    {
        this.SetBindablePropertyValue(RedDotMold.VELDEBEXUpgrade, CheckVELDEBEXUpgrade()? 1:0);
        this.SetBindablePropertyValue(RedDotMold.RoleConfigure, CheckRoleConfigure() ? 1 : 0);
        this.SetBindablePropertyValue(RedDotMold.NewBuildBluePrint, CheckNewBuildBluePrint() ? 1 : 0);

        BindablePropertyTrigger(RedDotMold.VELDEBEXUpgrade);
        BindablePropertyTrigger(RedDotMold.RoleConfigure);
        BindablePropertyTrigger(RedDotMold.NewBuildBluePrint);
    }

    public void TriggerHomeRedDot()
    {
        BindablePropertyTrigger(RedDotMold.Message);
        BindablePropertyTrigger(RedDotMold.Mail);
        BindablePropertyTrigger(RedDotMold.VELDEBEXTown);
        BindablePropertyTrigger(RedDotMold.Explore);
        BindablePropertyTrigger(RedDotMold.Story);

        BindablePropertyTrigger(RedDotMold.Trump);
        BindablePropertyTrigger(RedDotMold.Mission);
        BindablePropertyTrigger(RedDotMold.Store);
        BindablePropertyTrigger(RedDotMold.MultiBoss);
    }
	
	public void TriggerMessage()
	{
        BindablePropertyTrigger(RedDotMold.Message);
    }

    public void TriggerStoryRedDot()
    {
        this.SetBindablePropertyValue(RedDotMold.Story, 0);
        this.SetBindablePropertyValue(RedDotMold.RoleStory, 0);
        this.SetBindablePropertyValue(RedDotMold.ExtraRoleStory, 0);
        this.SetBindablePropertyValue(RedDotMold.TownStory, 0);
        this.SetBindablePropertyValue(RedDotMold.TownMainStory, 0);
        this.SetBindablePropertyValue(RedDotMold.ActivityStory, 0);
        // All six counters are zeroed above and rebuilt from scratch here, so calling this twice
        // gives the same counts instead of doubling them.
        foreach (var pair in StoryModel.Datas)
        {
            if (pair.Value.State == StoryState.Opend && pair.Value.Config.CanEnter())
            {
                if (pair.Value.StoryRoleConfig != null)
                {
                    if (pair.Value.StoryRoleConfig.type == 1)
                    {
                        this.IncreaseBindablePropertyValue(RedDotMold.RoleStory, 1);
                        this.IncreaseBindablePropertyValue(RedDotMold.Story, 1);
                    }
                    else
                    {
                        this.IncreaseBindablePropertyValue(RedDotMold.ExtraRoleStory, 1);
                        this.IncreaseBindablePropertyValue(RedDotMold.Story, 1);
                    }

                }
                else
                {
                    // Stories without a role config are assumed to carry a town config; town type
                    // 1 counts as TownStory, type 2 as TownMainStory, any other value as
                    // ActivityStory.
                    if (pair.Value.StoryTownConfig.type == 1)
                    {
                        this.IncreaseBindablePropertyValue(RedDotMold.TownStory, 1);
                        this.IncreaseBindablePropertyValue(RedDotMold.Story, 1);
                    }
                    else if (pair.Value.StoryTownConfig.type == 2)
                    {
                        this.IncreaseBindablePropertyValue(RedDotMold.TownMainStory, 1);
                        this.IncreaseBindablePropertyValue(RedDotMold.Story, 1);
                    }
                    else
                    {
                        this.IncreaseBindablePropertyValue(RedDotMold.ActivityStory, 1);
                        this.IncreaseBindablePropertyValue(RedDotMold.Story, 1);
                    }
                }

            }
        }
        
        BindablePropertyTrigger(RedDotMold.RoleStory);
        BindablePropertyTrigger(RedDotMold.ExtraRoleStory);
        BindablePropertyTrigger(RedDotMold.TownStory);
        BindablePropertyTrigger(RedDotMold.TownMainStory);
        BindablePropertyTrigger(RedDotMold.ActivityStory);
        // Story is triggered last so that its listeners see the sub-counts already dispatched;
        // Story always equals the sum of the five sub-counts after this loop.
        BindablePropertyTrigger(RedDotMold.Story);
        
    }

    public void SetStory(RedDotMold mold, int count)
    {
        this.SetBindablePropertyValue(mold, count);
        // ActivityStory is left out of this sum, so after SetStory the Story count can differ from
        // what TriggerStoryRedDot computes for the same data.
        int sum = 0;
        sum += this.GetBindablePropertyValue(RedDotMold.RoleStory);
        sum += this.GetBindablePropertyValue(RedDotMold.ExtraRoleStory);
        sum += this.GetBindablePropertyValue(RedDotMold.TownStory);
        sum += this.GetBindablePropertyValue(RedDotMold.TownMainStory);
        this.SetBindablePropertyValue(RedDotMold.Story, sum);
    }

    public void ReduceStoryCount()
    {
        this.ReduceBindablePropertyValue(RedDotMold.Story, 1);
    }

    public int MultyBossFriend { get; private set; }
    public int MultyBossReward { get; private set; }

    public void SetMultyBossFriend(int count)
    {
        this.MultyBossFriend = count;
        this.SetBindablePropertyValue(RedDotMold.MultiBoss, this.MultyBossFriend + MultyBossReward);
    }

    public void SetMultyBossReward(int count)
    {
        this.MultyBossReward = count;
        this.SetBindablePropertyValue(RedDotMold.MultiBoss, this.MultyBossFriend + MultyBossReward);
    }

    public int MailExpire { get; private set; } //过期邮件数
    public int MailInfinite { get; private set; } //永久邮件数
    public void SetMailInfinite(int count)
    {
        this.MailInfinite = count;
        this.SetBindablePropertyValue(RedDotMold.Mail, this.MailExpire + MailInfinite);
    }

    public void SetMailExpire(int count)
    {
        this.MailExpire = count;
        this.SetBindablePropertyValue(RedDotMold.Mail, this.MailExpire + MailInfinite);
    }

    public void SetMultyBossTabRedDot(TabControl mTabHeader)
    {
        if (mTabHeader == null || mTabHeader.TabEntrys == null)
        {
            return;
        }
        //orders: friend(1)/rank(1)/reward(1)
        int length = mTabHeader.TabEntrys.Count;
        bool[] tabRedDotState = new bool[length];

        for (int i = 0; i < length; i++)
        {
            if (i == 0)
            {
                tabRedDotState[i] = MultyBossFriend > 0;
            }
            else if (i == 2)
            {
                tabRedDotState[i] = MultyBossReward > 0;
            }
        }

        mTabHeader.RefreshHead(tabRedDotState);
    }

    public void SetActivityTaskTabRedDot(int actID, int[] TabIds, TabControl mTabHeader)
    {
        if (TabIds == null || mTabHeader == null)
        {
            return;
        }
        int length = TabIds.Length;
        bool[] tabRedDotState = new bool[length];
       
        MissionTabDataModel tabDataModel = ModelMgr.GetInstance().GetModel<MissionTabDataModel>();
        MissionTabModel tabModel = tabDataModel.Get(actID);
        // As above, Mission is reset here, so this per-activity count replaces any value from
        // Update or SetMissionTabRedDot.
        this.SetBindablePropertyValue(RedDotMold.Mission, 0);
        if (tabModel != null)
        {
            int tabId;
            int count;
            int taskFinishedCount = 0;
            ActivityTaskTabModel tabInfoModel;
            for (int i = 0; i < length; i++)
            {
                tabId = TabIds[i];
                tabInfoModel = tabModel.Get(TabIds[i]);
                if (tabInfoModel != null)
                {
                    count = tabInfoModel.Tasks.Count;
                    tabRedDotState[i] = count > 0;
                    taskFinishedCount = tabInfoModel.Tasks.CountEx(task => task.finish);
                    this.IncreaseBindablePropertyValue(RedDotMold.Mission, taskFinishedCount);
                }
            }

        }

        mTabHeader.RefreshHead(tabRedDotState);
    }

    public void SetMissionTabRedDot(int[] TabIds, TabControl mTabHeader)
    {
        if (TabIds == null || mTabHeader == null)
        {
            return;
        }
        int length = TabIds.Length;
        bool[] tabRedDotState = new bool[length];

        MissionTabDataModel tabDataModel = ModelMgr.GetInstance().GetModel<MissionTabDataModel>();
        List<MissionTabModel> tabs = tabDataModel.GetAllTaskTabs();
        // Mission is zeroed before the loop and built up by adding, so the badge equals the
        // finished tasks of the tabs passed in now.
        this.SetBindablePropertyValue(RedDotMold.Mission, 0);
        int tabId;
        int count;
        int taskFinishedCount = 0;
        MissionTabModel tabModel;
        for (int i = 0; i < length; i++)
        {
            tabId = TabIds[i];
            //活动任务页签
            if (tabId >= 100)
            {
                // Every tab id of 100 or more is treated as the combined activity tab: it sums
                // finished tasks of all activity tabs, and the dot shows when any activity tab has
                // tasks.
                List<MissionTabModel> lstActTabs = tabs.FindAll(m => m.IsActivityTab);
                if (lstActTabs != null)
                {
                    for (int j = 0; j < lstActTabs.Count; j++)
                    {
                        tabModel = lstActTabs[j];
                        if (tabModel == null)
                        {
                            continue;
                        }
                        List<ActivityTaskModel> tasks = tabModel.GetActivityTasks();
                        count = tasks == null? 0 : tasks.Count;
                        // Tab dots mark tabs that have any tasks, while the Mission badge counts
                        // only finished tasks.
                        tabRedDotState[i] |= count > 0;
                        taskFinishedCount = tasks == null ? 0 : tasks.CountEx(task => task.finish);
                        this.IncreaseBindablePropertyValue(RedDotMold.Mission, taskFinishedCount);
                    }
                }
            }
            else
            {
                tabModel = tabDataModel.Get(TabIds[i]);
                if (tabModel != null)
                {
                    count = tabModel.Tasks.Count;
                    tabRedDotState[i] = count > 0;
                    taskFinishedCount = tabModel.Tasks.CountEx(task => task.finish);
                    this.IncreaseBindablePropertyValue(RedDotMold.Mission, taskFinishedCount);
                }
            }
            
        }
        
        mTabHeader.RefreshHead(tabRedDotState);
    }

    public void SetTrumpTabRedDot(TabHeader mTabHeader)
    {
        bool[] tabRedDotState = new bool[mTabHeader.TabTargets.Length];
        //orders: host trump / collect trump / helper trump
        int i = 0;
        // Index 0 lights up when owned trumps have reached the player's trump_max; index 3 lights
        // up when any helper trump slot is empty.
        tabRedDotState[i] = UserModel<TrumpModel, TrumpConfig>.Count() >= PlayerModel.I.trump_max;
        i = 3;
        foreach (var model in PlayerModel.I.HelperTrumps)
        {
            if (model == null)
            {
                tabRedDotState[i] = true;
                break;
            }
        }

        mTabHeader.RefreshHead(tabRedDotState);
    }

    public void SetMailTabRedDot(TabHeader mTabHeader)
    {
        int count = 2;
        // The array holds one more slot than the two mail kinds, and the last slot always stays
        // false.
        bool[] tabRedDotState = new bool[count + 1];
        tabRedDotState[0] = MailInfinite > 0;
        tabRedDotState[1] = MailExpire > 0;

        mTabHeader.RefreshHead(tabRedDotState);
    }

    protected bool CheckRoleConfigure()
    {
        //can use role count
        var level = ConfigModel<TownLvupConfig>.Get(TownModel.User.level, true);
        int maxRoleCount = level.role_stay;
        bool state = OpenModuleConfig.CheckOpenState("VELDEBEXRoleEffectView");
        // The dot needs the view to be open and fewer roles placed than the town level's role_stay
        // allows, e.g. role_stay 3 with 2 roles placed gives true.
        state &= maxRoleCount > TownModel.User.roleEffectlist.Count;

        return state;
    }

    protected bool CheckNewBuildBluePrint()
    {
        return LocalData.GetInt(LocalDataType.NewBuildBluePrintCount, PlayerModel.I.user_id, 0) > 0;
    }

    public void ClearNewBuildBluePrintRedDot()
    {
        LocalData.SetInt(LocalDataType.NewBuildBluePrintCount, PlayerModel.I.user_id, 0);
    }

    //专门用在拿新建筑图纸时的引导
    public void UpdateNewBuildBluePrintRedDotInfoForGuide(IList<JsonData> datas)
    {
        // The stored guide marker value 999 turns this guide path off; the general update below
        // still runs when called directly.
        if (LocalData.GetInt(LocalDataType.NewBuildBluePrintGuide, PlayerModel.I.user_id, 0) == 999)
        {
            return;
        }
        UpdateNewBuildBluePrintRedDotInfo(datas);
    }

    public void UpdateNewBuildBluePrintRedDotInfo(IList<JsonData> datas)
    {
        List<int> havedItemIDs = new List<int>();
        string itemData = LocalData.GetString(LocalDataType.HavedBuildBluePrintArray, PlayerModel.I.user_id, string.Empty);

        if (!string.IsNullOrEmpty(itemData))
        {
            havedItemIDs = JsonUtility.FromJson<Serialization<int>>(itemData).ToList();
        }

        int count = 0;
        List<int> newList = new List<int>();
        
        BluePrintModels.Clear();
        foreach (JsonData data in datas)
        {
            string itemId = data["item_id"].ToString();
            var model = UserModel<ItemModel, ItemConfig>.Get(itemId);
            // Only items of item_type 4 are treated as building blueprints; ids without a local
            // item model are skipped.
            if(model != null && model.Config.item_type == 4)
                BluePrintModels.Add(model);
        }

        if (BluePrintModels.Count > 0)
        {
            foreach (var model in BluePrintModels)
            {
                // Only blueprints not yet recorded in the stored list count as new; they are
                // appended, so each item id raises the badge at most once per user.
                if (havedItemIDs.FindIndex(m => m == model.Config.item_id) == -1)
                {
                    if (IsShowRedDot(model.Config.item_id))
                    {
                        newList.Add(model.Config.item_id);
                        count++;
                    }
                }
            }

            havedItemIDs.AddRange(newList);
            LocalData.SetString(LocalDataType.HavedBuildBluePrintArray, PlayerModel.I.user_id,
                JsonUtility.ToJson(new Serialization<int>(havedItemIDs)));
            // The stored count is replaced, not added to, so it reflects only the new blueprints
            // in this batch. With an empty or non-blueprint batch nothing is written and the old
            // count stays.
            LocalData.SetInt(LocalDataType.NewBuildBluePrintCount, PlayerModel.I.user_id, count);
        }
    }

    protected bool IsShowRedDot(int itemId)
    {
        BuildingConfig buildingConfig = BuildingConfig.GetBuilding(itemId);
        if (buildingConfig == null)
        {
            return false;
        }
        return buildingConfig.BuildType == BuildingType.Function 
               || buildingConfig.BuildType == BuildingType.WareHouse 
               || buildingConfig.BuildType == BuildingType.MergeMat
               || buildingConfig.BuildType == BuildingType.Resource
               || buildingConfig.BuildType == BuildingType.Addition;
    }

    protected bool CheckVELDEBEXUpgrade()
    {
        bool IsShow = true;
        // No upgrade dot while the upgrade timer runs, at max level, when either level config is
        // missing, or when the current level's cost cannot be paid once.
        if (GameTimeTool.ServerTime() < TownModel.User.next_level_time)
        {
            IsShow = false;
        }
        else if (TownModel.User.islevelMax)
        {
            IsShow = false;
        }
        else
        {
            TownLvupConfig nextLevel = ConfigModel<TownLvupConfig>.Get(TownModel.User.level + 1, false);
            if (nextLevel == null)
            {
                IsShow = false;
            }
            else
            {
                TownLvupConfig curLevelUp =
                    ConfigModel<TownLvupConfig>.Get(TownModel.User.level, false);
                if (curLevelUp == null)
                {
                    IsShow = false;
                }
                else
                {
                    var currency = curLevelUp.Cost;
                    IsShow = currency.HaveEnough(1);
                }
               
            }
        }

        return IsShow;
    }
    #endregion

    public void Update(JsonData data)
    {
        UpdateValue(data, "message", RedDotMold.Message, SetBindablePropertyValue);
        UpdateValue(data, "quest", RedDotMold.Explore, SetBindablePropertyValue);
        UpdateValue(data, "task", RedDotMold.Mission, SetBindablePropertyValue);
        UpdateValue(data, "story", RedDotMold.Story, SetBindablePropertyValue);
        UpdateValue(data, "town", RedDotMold.VELDEBEXTown, SetBindablePropertyValue);
        UpdateValue(data, "store", RedDotMold.Store, SetBindablePropertyValue);
        UpdateValue(data, "gacha", RedDotMold.Summon, SetBindablePropertyValue);
        UpdateValue(data, "mail_infinite", SetMailInfinite);
        UpdateValue(data, "mail_expire", SetMailExpire);
        UpdateMultyBossValue(data, "boss_friend", SetMultyBossFriend);
        UpdateMultyBossValue(data, "boss_reward", SetMultyBossReward);
    }

    private void UpdateMultyBossValue(JsonData data, string key, Action<int> action)
    {
        if (data == null)
        {
            return;
        }
        if (action != null)
        {
            // A missing boss key resets the count to 0, unlike UpdateValue which leaves the old
            // value. A present value that is not an array leaves the count unchanged.
            if (data[key] == null)
            {
                action(0);
            }
            else
            {
                JsonData jsonValue = data[key];
                if (jsonValue.IsArray)
                {
                    var values = jsonValue.ToArray();
                    action(values == null ? 0 : values.Count);
                }
            }
        }
    }

    private void UpdateValue(JsonData data, string key, Action<int> action)
    {
        // Missing keys leave the current badge value untouched, so the server may send only the
        // counts that changed.
        if (data == null || data[key] == null)
        {
            return;
        }
        if (action != null)
        {
            action(data[key].ToInt());
        }
    }

    private void UpdateValue(JsonData data, string key, RedDotMold mold, Action<RedDotMold, int> action)
    {
        if (data == null || data[key] == null)
        {
            return;
        }
        if (action != null)
        {
            action(mold, data[key].ToInt());
        }
    }
    /// <summary>
    /// Compares the enum by its int value so dictionary lookups avoid boxing the enum keys.
    /// </summary>
    private struct KeyEnumComparer : IEqualityComparer<RedDotMold>
    {
        public bool Equals(RedDotMold x, RedDotMold y)
        {
            return x == y;
        }

        public int GetHashCode(RedDotMold obj)
        {
            return (int)obj;
        }
    }
}




public class RedTipModel
{
}
