/*
 * Reloads 81 configuration tables in one fixed order, each by a Reset call followed by
 * ConfigModel<T>.LoadFromFile with that table's name, and offers three ways to run the same
 * sequence. LoadFromJson runs it all on the caller's thread. LoadFromJsonThread splits the list
 * into five groups of 20, 20, 20, 20 and 1 tables and gives each group its own new thread, which
 * runs one of LoadFromJsonThread0 to LoadFromJsonThread4. LoadFromJsonAsync is an enumerator that
 * does the loads one by one and yields between tables once about 10 ms have passed. All three
 * entry points first set the shared ConfigCount to 81, the number of tables each one loads, and
 * their table lists have to be kept identical by hand.
 */
using System.Threading;
public class ConfigLoader
{
    /// <summary>
    /// Holds the number of tables that the loaders in this class process. Each entry point writes
    /// 81 here before it loads anything, and 81 equals the count of Reset/LoadFromFile pairs in
    /// every path. Nothing in this class changes the value afterwards, so adding or removing a
    /// table means updating the literal in this initializer and in all three entry points.
    /// </summary>
    public static int ConfigCount = 81;

    /// <summary>
    /// Loads every table synchronously on the calling thread, in the order listed, and forwards the
    /// async flag unchanged to each LoadFromFile call. Because the work is one straight sequence
    /// with no catch, an exception from any Reset or LoadFromFile ends the method at that point.
    /// Tables listed before the failing call have already been processed, and tables listed after
    /// it are not touched.
    /// </summary>
    public static void LoadFromJson(bool async = true)
    {
        // Rewritten on every call, so the field reads 81 again even if other code has assigned it
        // since the last load.
        ConfigCount = 81;
        // Each table's Reset call comes directly before its LoadFromFile call, and this pairing
        // repeats for every table in all three paths. The string is the table name passed to
        // LoadFromFile, in lower case with underscores, and it does not always follow the type
        // name. For example, BattleAnimnewConfig loads "battle_animnew", so the type and the
        // string in each pair must be edited together.
        ConfigModel<ActivityBannerConfig>.Reset();
        ConfigModel<ActivityBannerConfig>.LoadFromFile("activity_banner", async);
        ConfigModel<ActivityIconConfig>.Reset();
        ConfigModel<ActivityIconConfig>.LoadFromFile("activity_icon", async);
        ConfigModel<ActivityTaskConfig>.Reset();
        ConfigModel<ActivityTaskConfig>.LoadFromFile("activity_task", async);
        // BattleConfig and several other types, such as BuildingLvupConfig, CollectItemConfig,
        // MemoryConfig and VoiceConfig, call a Reset declared on the type itself instead of
        // ConfigModel<T>.Reset. Each type uses the same form in every path. A change to one type's
        // reset call therefore has to be copied into LoadFromJsonThread0-4 and LoadFromJsonAsync
        // as well.
        BattleConfig.Reset();
        // The load still goes through ConfigModel<BattleConfig> even though the reset is called on
        // BattleConfig, so both lines must name the same type when a type is renamed.
        ConfigModel<BattleConfig>.LoadFromFile("battle", async);
        ConfigModel<BattleAnimConfig>.Reset();
        ConfigModel<BattleAnimConfig>.LoadFromFile("battle_anim", async);
        ConfigModel<BattleAnimnewConfig>.Reset();
        ConfigModel<BattleAnimnewConfig>.LoadFromFile("battle_animnew", async);
        ConfigModel<BattleEffectGroupConfig>.Reset();
        ConfigModel<BattleEffectGroupConfig>.LoadFromFile("battle_effect_group", async);
        ConfigModel<BattleTalkConfig>.Reset();
        ConfigModel<BattleTalkConfig>.LoadFromFile("battle_talk", async);
        ConfigModel<BossEventConfig>.Reset();
        ConfigModel<BossEventConfig>.LoadFromFile("boss_event", async);
        ConfigModel<BossEventRewardConfig>.Reset();
        ConfigModel<BossEventRewardConfig>.LoadFromFile("boss_event_reward", async);
        ConfigModel<BuildingConfig>.Reset();
        ConfigModel<BuildingConfig>.LoadFromFile("building", async);
        BuildingLvupConfig.Reset();
        ConfigModel<BuildingLvupConfig>.LoadFromFile("building_lvup", async);
        ConfigModel<BusinessNumberConfig>.Reset();
        ConfigModel<BusinessNumberConfig>.LoadFromFile("business_number", async);
        CollectItemConfig.Reset();
        ConfigModel<CollectItemConfig>.LoadFromFile("collect_item", async);
        ConfigModel<CollectRewardConfig>.Reset();
        ConfigModel<CollectRewardConfig>.LoadFromFile("collect_reward", async);
        CombineConfig.Reset();
        ConfigModel<CombineConfig>.LoadFromFile("combine", async);
        ConditionConfig.Reset();
        ConfigModel<ConditionConfig>.LoadFromFile("condition", async);
        ConfigModel<DialogConfig>.Reset();
        ConfigModel<DialogConfig>.LoadFromFile("dialog", async);
        ConfigModel<EmoteConfig>.Reset();
        ConfigModel<EmoteConfig>.LoadFromFile("emote", async);
        ConfigModel<EmoteGroupConfig>.Reset();
        ConfigModel<EmoteGroupConfig>.LoadFromFile("emote_group", async);
        ConfigModel<EnemyConfig>.Reset();
        // From EnemyConfig onward the tables here match LoadFromJsonThread1's list. MemoryConfig,
        // SkillEffectConfig and VoiceConfig begin the third, fourth and fifth thread groups, so
        // this list read top to bottom equals the five thread lists joined in order.
        ConfigModel<EnemyConfig>.LoadFromFile("enemy", async);
        EnemyInfoConfig.Reset();
        ConfigModel<EnemyInfoConfig>.LoadFromFile("enemy_info", async);
        ConfigModel<FullServiceBossConfig>.Reset();
        ConfigModel<FullServiceBossConfig>.LoadFromFile("full_service_boss", async);
        ConfigModel<GachaActionConfig>.Reset();
        ConfigModel<GachaActionConfig>.LoadFromFile("gacha_action", async);
        ConfigModel<GachaGroupConfig>.Reset();
        ConfigModel<GachaGroupConfig>.LoadFromFile("gacha_group", async);
        ConfigModel<GachaPoolConfig>.Reset();
        ConfigModel<GachaPoolConfig>.LoadFromFile("gacha_pool", async);
        ConfigModel<GachaProbConfig>.Reset();
        ConfigModel<GachaProbConfig>.LoadFromFile("gacha_prob", async);
        ConfigModel<GameConfigConfig>.Reset();
        ConfigModel<GameConfigConfig>.LoadFromFile("game_config", async);
        ConfigModel<GuideConfig>.Reset();
        ConfigModel<GuideConfig>.LoadFromFile("guide", async);
        ConfigModel<GuideTalkConfig>.Reset();
        ConfigModel<GuideTalkConfig>.LoadFromFile("guide_talk", async);
        ConfigModel<InitialDataConfig>.Reset();
        ConfigModel<InitialDataConfig>.LoadFromFile("initial_data", async);
        ConfigModel<ItemConfig>.Reset();
        ConfigModel<ItemConfig>.LoadFromFile("item", async);
        ConfigModel<LoadingtipsConfig>.Reset();
        ConfigModel<LoadingtipsConfig>.LoadFromFile("loadingtips", async);
        ConfigModel<LoginBonusConfig>.Reset();
        ConfigModel<LoginBonusConfig>.LoadFromFile("login_bonus", async);
        ConfigModel<LoginBonusListConfig>.Reset();
        ConfigModel<LoginBonusListConfig>.LoadFromFile("login_bonus_list", async);
        ConfigModel<MailConfig>.Reset();
        ConfigModel<MailConfig>.LoadFromFile("mail", async);
        ConfigModel<MapConfig>.Reset();
        ConfigModel<MapConfig>.LoadFromFile("map", async);
        ConfigModel<MapEncounterConfig>.Reset();
        ConfigModel<MapEncounterConfig>.LoadFromFile("map_encounter", async);
        ConfigModel<MapEventConfig>.Reset();
        ConfigModel<MapEventConfig>.LoadFromFile("map_event", async);
        ConfigModel<MapExploreConfig>.Reset();
        ConfigModel<MapExploreConfig>.LoadFromFile("map_explore", async);
        MemoryConfig.Reset();
        ConfigModel<MemoryConfig>.LoadFromFile("memory", async);
        ConfigModel<MemoryGroupConfig>.Reset();
        ConfigModel<MemoryGroupConfig>.LoadFromFile("memory_group", async);
        ConfigModel<MemoryPoolConfig>.Reset();
        ConfigModel<MemoryPoolConfig>.LoadFromFile("memory_pool", async);
        ConfigModel<MultipleBossConfig>.Reset();
        ConfigModel<MultipleBossConfig>.LoadFromFile("multiple_boss", async);
        ConfigModel<MysteryStoreConfig>.Reset();
        ConfigModel<MysteryStoreConfig>.LoadFromFile("mystery_store", async);
        ConfigModel<NpcConfig>.Reset();
        ConfigModel<NpcConfig>.LoadFromFile("npc", async);
        OpenModuleConfig.Reset();
        ConfigModel<OpenModuleConfig>.LoadFromFile("open_module", async);
        RecipeConfig.Reset();
        ConfigModel<RecipeConfig>.LoadFromFile("recipe", async);
        ConfigModel<ResourcesConfig>.Reset();
        ConfigModel<ResourcesConfig>.LoadFromFile("resources", async);
        ConfigModel<RoleConfig>.Reset();
        ConfigModel<RoleConfig>.LoadFromFile("role", async);
        RoleAwakeConfig.Reset();
        ConfigModel<RoleAwakeConfig>.LoadFromFile("role_awake", async);
        ConfigModel<RoleAwakeLvConfig>.Reset();
        ConfigModel<RoleAwakeLvConfig>.LoadFromFile("role_awake_lv", async);
        RoleBupConfig.Reset();
        ConfigModel<RoleBupConfig>.LoadFromFile("role_bup", async);
        ConfigModel<RoleCharaGalleryConfig>.Reset();
        ConfigModel<RoleCharaGalleryConfig>.LoadFromFile("role_chara_gallery", async);
        RoleEupConfig.Reset();
        ConfigModel<RoleEupConfig>.LoadFromFile("role_eup", async);
        ConfigModel<RoleOffsetTalkConfig>.Reset();
        ConfigModel<RoleOffsetTalkConfig>.LoadFromFile("role_offset_talk", async);
        ConfigModel<RoleSupConfig>.Reset();
        ConfigModel<RoleSupConfig>.LoadFromFile("role_sup", async);
        ConfigModel<RoleVoiceConfig>.Reset();
        ConfigModel<RoleVoiceConfig>.LoadFromFile("role_voice", async);
        ConfigModel<RuleConfig>.Reset();
        ConfigModel<RuleConfig>.LoadFromFile("rule", async);
        ConfigModel<SkillConfig>.Reset();
        ConfigModel<SkillConfig>.LoadFromFile("skill", async);
        ConfigModel<SkillEffectConfig>.Reset();
        ConfigModel<SkillEffectConfig>.LoadFromFile("skill_effect", async);
        ConfigModel<SkinConfig>.Reset();
        ConfigModel<SkinConfig>.LoadFromFile("skin", async);
        ConfigModel<SortstringConfig>.Reset();
        ConfigModel<SortstringConfig>.LoadFromFile("sortstring", async);
        ConfigModel<StoreConfig>.Reset();
        ConfigModel<StoreConfig>.LoadFromFile("store", async);
        ConfigModel<StoreEventConfig>.Reset();
        ConfigModel<StoreEventConfig>.LoadFromFile("store_event", async);
        ConfigModel<StoreTabConfig>.Reset();
        ConfigModel<StoreTabConfig>.LoadFromFile("store_tab", async);
        ConfigModel<StoryConfig>.Reset();
        ConfigModel<StoryConfig>.LoadFromFile("story", async);
        StoryTownConfig.Reset();
        ConfigModel<StoryTownConfig>.LoadFromFile("story_town", async);
        SubSkillConfig.Reset();
        ConfigModel<SubSkillConfig>.LoadFromFile("sub_skill", async);
        ConfigModel<TaskConfig>.Reset();
        ConfigModel<TaskConfig>.LoadFromFile("task", async);
        ConfigModel<TextConfig>.Reset();
        ConfigModel<TextConfig>.LoadFromFile("text", async);
        ConfigModel<TownBuildMaskConfig>.Reset();
        ConfigModel<TownBuildMaskConfig>.LoadFromFile("town_build_mask", async);
        ConfigModel<TownLvupConfig>.Reset();
        ConfigModel<TownLvupConfig>.LoadFromFile("town_lvup", async);
        ConfigModel<TownTalkConfig>.Reset();
        ConfigModel<TownTalkConfig>.LoadFromFile("town_talk", async);
        ConfigModel<TrumpConfig>.Reset();
        ConfigModel<TrumpConfig>.LoadFromFile("trump", async);
        ConfigModel<TrumpBupConfig>.Reset();
        ConfigModel<TrumpBupConfig>.LoadFromFile("trump_bup", async);
        UimoduleConfig.Reset();
        ConfigModel<UimoduleConfig>.LoadFromFile("uimodule", async);
        UimodulecheckConfig.Reset();
        ConfigModel<UimodulecheckConfig>.LoadFromFile("uimodulecheck", async);
        ConfigModel<UrlConfig>.Reset();
        ConfigModel<UrlConfig>.LoadFromFile("url", async);
        ConfigModel<UserLvupConfig>.Reset();
        ConfigModel<UserLvupConfig>.LoadFromFile("user_lvup", async);
        VoiceConfig.Reset();
        // VoiceConfig is the 81st and last table. In the threaded path it is the only table run by
        // the fifth thread.
        ConfigModel<VoiceConfig>.LoadFromFile("voice", async);
    }
    /// <summary>
    /// Starts five new threads, one for each of LoadFromJsonThread0 to LoadFromJsonThread4, and
    /// returns once they are started without waiting for any of them. Tables may therefore still be
    /// loading when this method returns, and nothing here signals completion. Each table appears in
    /// exactly one group, so no two threads from one call touch the same type. Nothing here stops a
    /// second call, or another loader in this class, from running alongside these threads, so
    /// callers must not overlap loads.
    /// </summary>
    public static void LoadFromJsonThread(bool async = true)
    {
        // Set on the calling thread before any worker is started, so the value is already 81 when
        // this method returns, even though the loads finish later.
        ConfigCount = 81;

        // Each thread is started as soon as it is created and is never joined or kept in a
        // variable. IsBackground is left at its default of false, so a running loader thread keeps
        // the process alive until it finishes.
        new Thread(() =>
        {
            try
            {
                // Runs the first group of 20 tables on this thread, passing the async flag
                // captured from the outer call down unchanged.
                LoadFromJsonThread0(async);
            }
            catch (System.Exception e)
            {
                // An exception that escaped a .NET thread would end the process, so it is caught
                // here. The logging is handed to AppBootStrap.Instance.AddDelayTickCall as a
                // closure instead of being done on this worker thread. A failure stops only this
                // group: later tables in the same group are skipped, while the other four threads
                // carry on.
                AppBootStrap.Instance.AddDelayTickCall(() =>
                {
                    // The closure captures e, so the exception object stays alive until the
                    // delayed call runs and passes it to Utils.LogError.
                    Utils.LogError(e);
                });
            }
        }).Start();
        new Thread(() =>
        {
            try
            {
                // Second group: 20 tables from EnemyConfig through MapExploreConfig, with the same
                // catch-and-defer error handling as the first thread.
                LoadFromJsonThread1(async);
            }
            catch (System.Exception e)
            {
                // Each thread has its own catch, so an error in this group is queued for logging
                // without affecting the other threads.
                AppBootStrap.Instance.AddDelayTickCall(() =>
                {
                    Utils.LogError(e);
                });
            }
        }).Start();
        new Thread(() =>
        {
            try
            {
                // Third group: 20 tables from MemoryConfig through SkillConfig.
                LoadFromJsonThread2(async);
            }
            catch (System.Exception e)
            {
                AppBootStrap.Instance.AddDelayTickCall(() =>
                {
                    Utils.LogError(e);
                });
            }
        }).Start();
        new Thread(() =>
        {
            try
            {
                // Fourth group: 20 tables from SkillEffectConfig through UserLvupConfig.
                LoadFromJsonThread3(async);
            }
            catch (System.Exception e)
            {
                AppBootStrap.Instance.AddDelayTickCall(() =>
                {
                    Utils.LogError(e);
                });
            }
        }).Start();
        new Thread(() =>
        {
            try
            {
                // Fifth group: only VoiceConfig. The split of 20, 20, 20, 20 and 1 adds up to the
                // 81 written to ConfigCount, and a new table can join an existing group without
                // needing a new thread.
                LoadFromJsonThread4(async);
            }
            catch (System.Exception e)
            {
                AppBootStrap.Instance.AddDelayTickCall(() =>
                {
                    Utils.LogError(e);
                });
            }
        }).Start();
    }
    /// <summary>
    /// Body of the first worker thread. It loads the 20 tables from ActivityBannerConfig through
    /// EmoteGroupConfig, in the same order and with the same Reset forms as LoadFromJson. It is
    /// private and is reached only through the thread started in LoadFromJsonThread, so any
    /// exception it throws lands in that thread's catch.
    /// </summary>
    static void LoadFromJsonThread0(bool async = true)
    {
        ConfigModel<ActivityBannerConfig>.Reset();
        // The names and order here must match LoadFromJson. A table removed from one group and not
        // added to another would not be loaded by the threaded path, while ConfigCount would still
        // read 81.
        ConfigModel<ActivityBannerConfig>.LoadFromFile("activity_banner", async);
        ConfigModel<ActivityIconConfig>.Reset();
        ConfigModel<ActivityIconConfig>.LoadFromFile("activity_icon", async);
        ConfigModel<ActivityTaskConfig>.Reset();
        ConfigModel<ActivityTaskConfig>.LoadFromFile("activity_task", async);
        // Calls within one group run strictly one after another on this thread, so tables in the
        // same group keep their relative order. Tables in different groups load in no fixed order
        // relative to each other.
        BattleConfig.Reset();
        ConfigModel<BattleConfig>.LoadFromFile("battle", async);
        ConfigModel<BattleAnimConfig>.Reset();
        ConfigModel<BattleAnimConfig>.LoadFromFile("battle_anim", async);
        ConfigModel<BattleAnimnewConfig>.Reset();
        ConfigModel<BattleAnimnewConfig>.LoadFromFile("battle_animnew", async);
        ConfigModel<BattleEffectGroupConfig>.Reset();
        ConfigModel<BattleEffectGroupConfig>.LoadFromFile("battle_effect_group", async);
        ConfigModel<BattleTalkConfig>.Reset();
        ConfigModel<BattleTalkConfig>.LoadFromFile("battle_talk", async);
        ConfigModel<BossEventConfig>.Reset();
        ConfigModel<BossEventConfig>.LoadFromFile("boss_event", async);
        ConfigModel<BossEventRewardConfig>.Reset();
        ConfigModel<BossEventRewardConfig>.LoadFromFile("boss_event_reward", async);
        ConfigModel<BuildingConfig>.Reset();
        ConfigModel<BuildingConfig>.LoadFromFile("building", async);
        BuildingLvupConfig.Reset();
        ConfigModel<BuildingLvupConfig>.LoadFromFile("building_lvup", async);
        ConfigModel<BusinessNumberConfig>.Reset();
        ConfigModel<BusinessNumberConfig>.LoadFromFile("business_number", async);
        CollectItemConfig.Reset();
        ConfigModel<CollectItemConfig>.LoadFromFile("collect_item", async);
        ConfigModel<CollectRewardConfig>.Reset();
        ConfigModel<CollectRewardConfig>.LoadFromFile("collect_reward", async);
        CombineConfig.Reset();
        ConfigModel<CombineConfig>.LoadFromFile("combine", async);
        ConditionConfig.Reset();
        ConfigModel<ConditionConfig>.LoadFromFile("condition", async);
        ConfigModel<DialogConfig>.Reset();
        ConfigModel<DialogConfig>.LoadFromFile("dialog", async);
        ConfigModel<EmoteConfig>.Reset();
        ConfigModel<EmoteConfig>.LoadFromFile("emote", async);
        ConfigModel<EmoteGroupConfig>.Reset();
        ConfigModel<EmoteGroupConfig>.LoadFromFile("emote_group", async);
    }
    /// <summary>
    /// Second worker body: 20 tables from EnemyConfig through MapExploreConfig, matching that
    /// stretch of LoadFromJson.
    /// </summary>
    static void LoadFromJsonThread1(bool async = true)
    {
        ConfigModel<EnemyConfig>.Reset();
        ConfigModel<EnemyConfig>.LoadFromFile("enemy", async);
        EnemyInfoConfig.Reset();
        ConfigModel<EnemyInfoConfig>.LoadFromFile("enemy_info", async);
        ConfigModel<FullServiceBossConfig>.Reset();
        ConfigModel<FullServiceBossConfig>.LoadFromFile("full_service_boss", async);
        ConfigModel<GachaActionConfig>.Reset();
        ConfigModel<GachaActionConfig>.LoadFromFile("gacha_action", async);
        ConfigModel<GachaGroupConfig>.Reset();
        ConfigModel<GachaGroupConfig>.LoadFromFile("gacha_group", async);
        ConfigModel<GachaPoolConfig>.Reset();
        ConfigModel<GachaPoolConfig>.LoadFromFile("gacha_pool", async);
        ConfigModel<GachaProbConfig>.Reset();
        ConfigModel<GachaProbConfig>.LoadFromFile("gacha_prob", async);
        ConfigModel<GameConfigConfig>.Reset();
        ConfigModel<GameConfigConfig>.LoadFromFile("game_config", async);
        ConfigModel<GuideConfig>.Reset();
        ConfigModel<GuideConfig>.LoadFromFile("guide", async);
        ConfigModel<GuideTalkConfig>.Reset();
        ConfigModel<GuideTalkConfig>.LoadFromFile("guide_talk", async);
        ConfigModel<InitialDataConfig>.Reset();
        ConfigModel<InitialDataConfig>.LoadFromFile("initial_data", async);
        ConfigModel<ItemConfig>.Reset();
        ConfigModel<ItemConfig>.LoadFromFile("item", async);
        ConfigModel<LoadingtipsConfig>.Reset();
        ConfigModel<LoadingtipsConfig>.LoadFromFile("loadingtips", async);
        ConfigModel<LoginBonusConfig>.Reset();
        ConfigModel<LoginBonusConfig>.LoadFromFile("login_bonus", async);
        ConfigModel<LoginBonusListConfig>.Reset();
        ConfigModel<LoginBonusListConfig>.LoadFromFile("login_bonus_list", async);
        ConfigModel<MailConfig>.Reset();
        ConfigModel<MailConfig>.LoadFromFile("mail", async);
        ConfigModel<MapConfig>.Reset();
        ConfigModel<MapConfig>.LoadFromFile("map", async);
        ConfigModel<MapEncounterConfig>.Reset();
        ConfigModel<MapEncounterConfig>.LoadFromFile("map_encounter", async);
        ConfigModel<MapEventConfig>.Reset();
        ConfigModel<MapEventConfig>.LoadFromFile("map_event", async);
        ConfigModel<MapExploreConfig>.Reset();
        ConfigModel<MapExploreConfig>.LoadFromFile("map_explore", async);
    }
    /// <summary>
    /// Third worker body: 20 tables from MemoryConfig through SkillConfig. MemoryConfig,
    /// OpenModuleConfig, RecipeConfig, RoleAwakeConfig, RoleBupConfig and RoleEupConfig in this
    /// group use their own type-level Reset.
    /// </summary>
    static void LoadFromJsonThread2(bool async = true)
    {
        MemoryConfig.Reset();
        ConfigModel<MemoryConfig>.LoadFromFile("memory", async);
        ConfigModel<MemoryGroupConfig>.Reset();
        ConfigModel<MemoryGroupConfig>.LoadFromFile("memory_group", async);
        ConfigModel<MemoryPoolConfig>.Reset();
        ConfigModel<MemoryPoolConfig>.LoadFromFile("memory_pool", async);
        ConfigModel<MultipleBossConfig>.Reset();
        ConfigModel<MultipleBossConfig>.LoadFromFile("multiple_boss", async);
        ConfigModel<MysteryStoreConfig>.Reset();
        ConfigModel<MysteryStoreConfig>.LoadFromFile("mystery_store", async);
        ConfigModel<NpcConfig>.Reset();
        ConfigModel<NpcConfig>.LoadFromFile("npc", async);
        OpenModuleConfig.Reset();
        ConfigModel<OpenModuleConfig>.LoadFromFile("open_module", async);
        RecipeConfig.Reset();
        ConfigModel<RecipeConfig>.LoadFromFile("recipe", async);
        ConfigModel<ResourcesConfig>.Reset();
        ConfigModel<ResourcesConfig>.LoadFromFile("resources", async);
        ConfigModel<RoleConfig>.Reset();
        ConfigModel<RoleConfig>.LoadFromFile("role", async);
        RoleAwakeConfig.Reset();
        ConfigModel<RoleAwakeConfig>.LoadFromFile("role_awake", async);
        ConfigModel<RoleAwakeLvConfig>.Reset();
        ConfigModel<RoleAwakeLvConfig>.LoadFromFile("role_awake_lv", async);
        RoleBupConfig.Reset();
        ConfigModel<RoleBupConfig>.LoadFromFile("role_bup", async);
        ConfigModel<RoleCharaGalleryConfig>.Reset();
        ConfigModel<RoleCharaGalleryConfig>.LoadFromFile("role_chara_gallery", async);
        RoleEupConfig.Reset();
        ConfigModel<RoleEupConfig>.LoadFromFile("role_eup", async);
        ConfigModel<RoleOffsetTalkConfig>.Reset();
        ConfigModel<RoleOffsetTalkConfig>.LoadFromFile("role_offset_talk", async);
        ConfigModel<RoleSupConfig>.Reset();
        ConfigModel<RoleSupConfig>.LoadFromFile("role_sup", async);
        ConfigModel<RoleVoiceConfig>.Reset();
        ConfigModel<RoleVoiceConfig>.LoadFromFile("role_voice", async);
        ConfigModel<RuleConfig>.Reset();
        ConfigModel<RuleConfig>.LoadFromFile("rule", async);
        ConfigModel<SkillConfig>.Reset();
        ConfigModel<SkillConfig>.LoadFromFile("skill", async);
    }
    /// <summary>
    /// Fourth worker body: 20 tables from SkillEffectConfig through UserLvupConfig, ending the
    /// alphabetical run before VoiceConfig.
    /// </summary>
    static void LoadFromJsonThread3(bool async = true)
    {
        ConfigModel<SkillEffectConfig>.Reset();
        ConfigModel<SkillEffectConfig>.LoadFromFile("skill_effect", async);
        ConfigModel<SkinConfig>.Reset();
        ConfigModel<SkinConfig>.LoadFromFile("skin", async);
        ConfigModel<SortstringConfig>.Reset();
        ConfigModel<SortstringConfig>.LoadFromFile("sortstring", async);
        ConfigModel<StoreConfig>.Reset();
        ConfigModel<StoreConfig>.LoadFromFile("store", async);
        ConfigModel<StoreEventConfig>.Reset();
        ConfigModel<StoreEventConfig>.LoadFromFile("store_event", async);
        ConfigModel<StoreTabConfig>.Reset();
        ConfigModel<StoreTabConfig>.LoadFromFile("store_tab", async);
        ConfigModel<StoryConfig>.Reset();
        ConfigModel<StoryConfig>.LoadFromFile("story", async);
        StoryTownConfig.Reset();
        ConfigModel<StoryTownConfig>.LoadFromFile("story_town", async);
        SubSkillConfig.Reset();
        ConfigModel<SubSkillConfig>.LoadFromFile("sub_skill", async);
        ConfigModel<TaskConfig>.Reset();
        ConfigModel<TaskConfig>.LoadFromFile("task", async);
        ConfigModel<TextConfig>.Reset();
        ConfigModel<TextConfig>.LoadFromFile("text", async);
        ConfigModel<TownBuildMaskConfig>.Reset();
        ConfigModel<TownBuildMaskConfig>.LoadFromFile("town_build_mask", async);
        ConfigModel<TownLvupConfig>.Reset();
        ConfigModel<TownLvupConfig>.LoadFromFile("town_lvup", async);
        ConfigModel<TownTalkConfig>.Reset();
        ConfigModel<TownTalkConfig>.LoadFromFile("town_talk", async);
        ConfigModel<TrumpConfig>.Reset();
        ConfigModel<TrumpConfig>.LoadFromFile("trump", async);
        ConfigModel<TrumpBupConfig>.Reset();
        ConfigModel<TrumpBupConfig>.LoadFromFile("trump_bup", async);
        UimoduleConfig.Reset();
        ConfigModel<UimoduleConfig>.LoadFromFile("uimodule", async);
        UimodulecheckConfig.Reset();
        ConfigModel<UimodulecheckConfig>.LoadFromFile("uimodulecheck", async);
        ConfigModel<UrlConfig>.Reset();
        ConfigModel<UrlConfig>.LoadFromFile("url", async);
        ConfigModel<UserLvupConfig>.Reset();
        ConfigModel<UserLvupConfig>.LoadFromFile("user_lvup", async);
    }
    /// <summary>
    /// Fifth worker body. It loads only VoiceConfig, the 81st table left over after four groups of
    /// 20.
    /// </summary>
    static void LoadFromJsonThread4(bool async = true)
    {
        VoiceConfig.Reset();
        // If this load throws, no other table is skipped, because VoiceConfig is this group's only
        // table.
        ConfigModel<VoiceConfig>.LoadFromFile("voice", async);
    }
    /// <summary>
    /// Loads the same 81 tables on whichever thread steps this enumerator, doing all the work
    /// inside MoveNext calls. It yields null between tables whenever more than 100000 ticks have
    /// passed since the last yield. The time check runs only between tables, so one slow table
    /// still runs within a single step. Unlike the other paths it passes false to LoadFromFile and
    /// has no catch, so an exception surfaces from the MoveNext that ran the failing load, and the
    /// remaining tables stay untouched.
    /// </summary>
    public static System.Collections.IEnumerator LoadFromJsonAsync()
    {
        // Set on the first MoveNext, before any table is loaded, because the body of an iterator
        // method does not run until the enumerator is first advanced.
        ConfigCount = 81;
        // tick marks the start of the current time slice. DateTime ticks are 100 ns each, so the
        // limit of 100000 ticks used in every check below is 10 ms.
        long tick = System.DateTime.Now.Ticks;
        // This check runs right after tick is taken, so the elapsed time is normally far below 10
        // ms and the first table loads in the same step.
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            // yield return null hands control back to the caller without a value. Loading resumes
            // with the next Reset when the caller calls MoveNext again.
            yield return null;
        }
        ConfigModel<ActivityBannerConfig>.Reset();
        // Passes false as LoadFromFile's second argument here and for every other table in this
        // method, rather than a caller-supplied flag as in LoadFromJson and LoadFromJsonThread.
        ConfigModel<ActivityBannerConfig>.LoadFromFile("activity_banner", false);
        // The same check sits between every pair of tables. Worked example, with loads of 4 ms
        // each and no delay before the first step: the checks after the first and second loads see
        // 4 ms and 8 ms and continue. The check after the third load sees 12 ms, resets tick and
        // yields, and the fourth load starts the next step.
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            // tick is taken before the yield, so the time the caller spends until the next
            // MoveNext counts toward the next slice. If the caller resumes 16 ms later, the check
            // after a single 4 ms load already sees 20 ms and yields again.
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<ActivityIconConfig>.Reset();
        ConfigModel<ActivityIconConfig>.LoadFromFile("activity_icon", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<ActivityTaskConfig>.Reset();
        ConfigModel<ActivityTaskConfig>.LoadFromFile("activity_task", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        // BattleConfig keeps its type-level Reset here, as in the other two paths.
        BattleConfig.Reset();
        ConfigModel<BattleConfig>.LoadFromFile("battle", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<BattleAnimConfig>.Reset();
        ConfigModel<BattleAnimConfig>.LoadFromFile("battle_anim", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<BattleAnimnewConfig>.Reset();
        ConfigModel<BattleAnimnewConfig>.LoadFromFile("battle_animnew", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<BattleEffectGroupConfig>.Reset();
        ConfigModel<BattleEffectGroupConfig>.LoadFromFile("battle_effect_group", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<BattleTalkConfig>.Reset();
        ConfigModel<BattleTalkConfig>.LoadFromFile("battle_talk", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<BossEventConfig>.Reset();
        ConfigModel<BossEventConfig>.LoadFromFile("boss_event", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<BossEventRewardConfig>.Reset();
        ConfigModel<BossEventRewardConfig>.LoadFromFile("boss_event_reward", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<BuildingConfig>.Reset();
        ConfigModel<BuildingConfig>.LoadFromFile("building", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        BuildingLvupConfig.Reset();
        ConfigModel<BuildingLvupConfig>.LoadFromFile("building_lvup", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<BusinessNumberConfig>.Reset();
        ConfigModel<BusinessNumberConfig>.LoadFromFile("business_number", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        CollectItemConfig.Reset();
        ConfigModel<CollectItemConfig>.LoadFromFile("collect_item", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<CollectRewardConfig>.Reset();
        ConfigModel<CollectRewardConfig>.LoadFromFile("collect_reward", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        CombineConfig.Reset();
        ConfigModel<CombineConfig>.LoadFromFile("combine", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConditionConfig.Reset();
        ConfigModel<ConditionConfig>.LoadFromFile("condition", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<DialogConfig>.Reset();
        ConfigModel<DialogConfig>.LoadFromFile("dialog", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<EmoteConfig>.Reset();
        ConfigModel<EmoteConfig>.LoadFromFile("emote", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<EmoteGroupConfig>.Reset();
        ConfigModel<EmoteGroupConfig>.LoadFromFile("emote_group", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        // The tables from here on match the second thread group, but this path has no grouping:
        // every table runs in turn within the same enumerator.
        ConfigModel<EnemyConfig>.Reset();
        ConfigModel<EnemyConfig>.LoadFromFile("enemy", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        EnemyInfoConfig.Reset();
        ConfigModel<EnemyInfoConfig>.LoadFromFile("enemy_info", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<FullServiceBossConfig>.Reset();
        ConfigModel<FullServiceBossConfig>.LoadFromFile("full_service_boss", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<GachaActionConfig>.Reset();
        ConfigModel<GachaActionConfig>.LoadFromFile("gacha_action", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<GachaGroupConfig>.Reset();
        ConfigModel<GachaGroupConfig>.LoadFromFile("gacha_group", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<GachaPoolConfig>.Reset();
        ConfigModel<GachaPoolConfig>.LoadFromFile("gacha_pool", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<GachaProbConfig>.Reset();
        ConfigModel<GachaProbConfig>.LoadFromFile("gacha_prob", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<GameConfigConfig>.Reset();
        ConfigModel<GameConfigConfig>.LoadFromFile("game_config", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<GuideConfig>.Reset();
        ConfigModel<GuideConfig>.LoadFromFile("guide", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<GuideTalkConfig>.Reset();
        ConfigModel<GuideTalkConfig>.LoadFromFile("guide_talk", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<InitialDataConfig>.Reset();
        ConfigModel<InitialDataConfig>.LoadFromFile("initial_data", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<ItemConfig>.Reset();
        ConfigModel<ItemConfig>.LoadFromFile("item", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<LoadingtipsConfig>.Reset();
        ConfigModel<LoadingtipsConfig>.LoadFromFile("loadingtips", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<LoginBonusConfig>.Reset();
        ConfigModel<LoginBonusConfig>.LoadFromFile("login_bonus", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<LoginBonusListConfig>.Reset();
        ConfigModel<LoginBonusListConfig>.LoadFromFile("login_bonus_list", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<MailConfig>.Reset();
        ConfigModel<MailConfig>.LoadFromFile("mail", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<MapConfig>.Reset();
        ConfigModel<MapConfig>.LoadFromFile("map", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<MapEncounterConfig>.Reset();
        ConfigModel<MapEncounterConfig>.LoadFromFile("map_encounter", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<MapEventConfig>.Reset();
        ConfigModel<MapEventConfig>.LoadFromFile("map_event", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<MapExploreConfig>.Reset();
        ConfigModel<MapExploreConfig>.LoadFromFile("map_explore", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        // MemoryConfig begins what is the third thread group in LoadFromJsonThread; here it simply
        // follows MapExploreConfig in the same sequence.
        MemoryConfig.Reset();
        ConfigModel<MemoryConfig>.LoadFromFile("memory", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<MemoryGroupConfig>.Reset();
        ConfigModel<MemoryGroupConfig>.LoadFromFile("memory_group", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<MemoryPoolConfig>.Reset();
        ConfigModel<MemoryPoolConfig>.LoadFromFile("memory_pool", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<MultipleBossConfig>.Reset();
        ConfigModel<MultipleBossConfig>.LoadFromFile("multiple_boss", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<MysteryStoreConfig>.Reset();
        ConfigModel<MysteryStoreConfig>.LoadFromFile("mystery_store", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<NpcConfig>.Reset();
        ConfigModel<NpcConfig>.LoadFromFile("npc", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        OpenModuleConfig.Reset();
        ConfigModel<OpenModuleConfig>.LoadFromFile("open_module", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        RecipeConfig.Reset();
        ConfigModel<RecipeConfig>.LoadFromFile("recipe", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<ResourcesConfig>.Reset();
        ConfigModel<ResourcesConfig>.LoadFromFile("resources", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<RoleConfig>.Reset();
        ConfigModel<RoleConfig>.LoadFromFile("role", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        RoleAwakeConfig.Reset();
        ConfigModel<RoleAwakeConfig>.LoadFromFile("role_awake", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<RoleAwakeLvConfig>.Reset();
        ConfigModel<RoleAwakeLvConfig>.LoadFromFile("role_awake_lv", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        RoleBupConfig.Reset();
        ConfigModel<RoleBupConfig>.LoadFromFile("role_bup", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<RoleCharaGalleryConfig>.Reset();
        ConfigModel<RoleCharaGalleryConfig>.LoadFromFile("role_chara_gallery", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        RoleEupConfig.Reset();
        ConfigModel<RoleEupConfig>.LoadFromFile("role_eup", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<RoleOffsetTalkConfig>.Reset();
        ConfigModel<RoleOffsetTalkConfig>.LoadFromFile("role_offset_talk", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<RoleSupConfig>.Reset();
        ConfigModel<RoleSupConfig>.LoadFromFile("role_sup", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<RoleVoiceConfig>.Reset();
        ConfigModel<RoleVoiceConfig>.LoadFromFile("role_voice", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<RuleConfig>.Reset();
        ConfigModel<RuleConfig>.LoadFromFile("rule", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<SkillConfig>.Reset();
        ConfigModel<SkillConfig>.LoadFromFile("skill", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        // SkillEffectConfig begins the fourth thread group in LoadFromJsonThread, and the sequence
        // here continues unchanged.
        ConfigModel<SkillEffectConfig>.Reset();
        ConfigModel<SkillEffectConfig>.LoadFromFile("skill_effect", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<SkinConfig>.Reset();
        ConfigModel<SkinConfig>.LoadFromFile("skin", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<SortstringConfig>.Reset();
        ConfigModel<SortstringConfig>.LoadFromFile("sortstring", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<StoreConfig>.Reset();
        ConfigModel<StoreConfig>.LoadFromFile("store", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<StoreEventConfig>.Reset();
        ConfigModel<StoreEventConfig>.LoadFromFile("store_event", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<StoreTabConfig>.Reset();
        ConfigModel<StoreTabConfig>.LoadFromFile("store_tab", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<StoryConfig>.Reset();
        ConfigModel<StoryConfig>.LoadFromFile("story", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        StoryTownConfig.Reset();
        ConfigModel<StoryTownConfig>.LoadFromFile("story_town", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        SubSkillConfig.Reset();
        ConfigModel<SubSkillConfig>.LoadFromFile("sub_skill", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<TaskConfig>.Reset();
        ConfigModel<TaskConfig>.LoadFromFile("task", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<TextConfig>.Reset();
        ConfigModel<TextConfig>.LoadFromFile("text", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<TownBuildMaskConfig>.Reset();
        ConfigModel<TownBuildMaskConfig>.LoadFromFile("town_build_mask", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<TownLvupConfig>.Reset();
        ConfigModel<TownLvupConfig>.LoadFromFile("town_lvup", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<TownTalkConfig>.Reset();
        ConfigModel<TownTalkConfig>.LoadFromFile("town_talk", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<TrumpConfig>.Reset();
        ConfigModel<TrumpConfig>.LoadFromFile("trump", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<TrumpBupConfig>.Reset();
        ConfigModel<TrumpBupConfig>.LoadFromFile("trump_bup", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        UimoduleConfig.Reset();
        ConfigModel<UimoduleConfig>.LoadFromFile("uimodule", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        UimodulecheckConfig.Reset();
        ConfigModel<UimodulecheckConfig>.LoadFromFile("uimodulecheck", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<UrlConfig>.Reset();
        ConfigModel<UrlConfig>.LoadFromFile("url", false);
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        ConfigModel<UserLvupConfig>.Reset();
        ConfigModel<UserLvupConfig>.LoadFromFile("user_lvup", false);
        // This is the last time check. After VoiceConfig loads below, the method ends without
        // another check, so the step that runs that load is the one whose MoveNext returns false.
        if (System.DateTime.Now.Ticks - tick > 100000L)
        {
            tick = System.DateTime.Now.Ticks;
            yield return null;
        }
        // VoiceConfig is the 81st table, which matches the ConfigCount set at the start of this
        // method.
        VoiceConfig.Reset();
        ConfigModel<VoiceConfig>.LoadFromFile("voice", false);
    }
}
