/*
 * Keeps the static state behind an in-game collection book: each book type gets a sorted config
 * list, built once, whose IsGet and IsNew flags are set after a server page is parsed.
 * Set*BookInfos fill the lists and return early once filled; ParsePage stores the page's unlocked
 * ids, new ids and 'from' index, then calls the Set*DynamicDatas method picked by SelectedBookType
 * (and SelectedBookTabType for stories), so both selections and the list must be set first. A
 * stored 'from' of 0 makes most of those methods rebuild unlock ids from the player's local
 * models. Role voices use SetRoleVoiceConfigs to fill CacheRoleVoices, then ParseRoleVoicePage to
 * flag them.
 */
using System;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BookModel
{

    #region get from pos
    /// <summary>
    /// Target of JsonMapper in ParsePage when the page's gallery data is an object rather than an
    /// array; each key maps to one ActivityBookModel.
    /// </summary>
    public class ActivityBookDictionary : Dictionary<string, BookModel.ActivityBookModel>
    {
        //获取主活动卡
        public List<ActivityBookModel> GetMainActivitys()
        {
            // Returns every value in dictionary enumeration order with no filtering; an empty
            // dictionary yields an empty list.
            List<ActivityBookModel> datas = new List<ActivityBookModel>();
            foreach (var item in this)
            {
                datas.Add(item.Value);
            }

            return datas;
        }
    }

    /// <summary>
    /// Shape of one entry in the object form of the gallery data; LitJson fills the fields by
    /// matching JSON keys to field names.
    /// </summary>
    public class ActivityBookModel
    {
        public int act_id;
        public int image;
        public Dictionary<string, List<int>> gallery; //[type:name, data]
    }

    #endregion

    public static MemoryConfig NeedMoveMemoryConfig = null;
    public static int SelectedRoleID = 0;
    public static int SelectedRoleIDInRoleDetails = 0;
    public static int SelectedRoleIndexInRoleDetails = 0;

    /// <summary>
    /// Book lists built once by the Set*BookInfos methods; their entries are the config objects
    /// whose IsGet and IsNew the flagging methods set.
    /// </summary>
    public static List<RoleConfig> RoleBookConfigs = new List<RoleConfig>();
    public static List<BuildingConfig> BuildingBookConfigs = new List<BuildingConfig>();
    public static List<TrumpConfig> TrumpBookConfigs = new List<TrumpConfig>();
    public static List<EnemyInfoConfig> MonsterBookConfigs = new List<EnemyInfoConfig>();
    public static List<ItemConfig> PropBookConfigs = new List<ItemConfig>();
    public static List<ItemConfig> GiftBookConfigs = new List<ItemConfig>();
    public static List<StoryConfig> StoryBookConfigs = new List<StoryConfig>();
    public static List<MemoryConfig> MemoryBookConfigs = new List<MemoryConfig>();

    /// <summary>
    /// Unlike the other lists, these two hold only unlocked towns and are cleared and refilled on
    /// each flagging call.
    /// </summary>
    public static List<StoryTownConfig> MainStoryBookConfigs = new List<StoryTownConfig>();
    public static List<StoryTownConfig> BYTownStoryBookConfigs = new List<StoryTownConfig>();

    public static List<RoleConfig> RoleStoryBookConfigs = new List<RoleConfig>();
    /// <summary>
    /// Maps role_id to that role's StoryConfig list; filled by SetRoleStoryBookInfos.
    /// </summary>
    public static Dictionary<int, List<StoryConfig>> RoleStoryBookDicts = new Dictionary<int, List<StoryConfig>>();

    public static List<MapConfig> ExploreStoryMapBookConfigs = new List<MapConfig>();
    public static List<MapEventConfig> ExploreStoryEventBookConfigs = new List<MapEventConfig>();
    public static List<MapExploreConfig> ExploreStoryExploreBookConfigs = new List<MapExploreConfig>();
    /// <summary>
    /// Replaced wholesale by ParsePage each time the gallery data arrives as an object; left as it
    /// was when the data arrives as an array.
    /// </summary>
    public static BookModel.ActivityBookDictionary ActivityBookDatas = new ActivityBookDictionary();

    /// <summary>
    /// The page's 'from' value. Zero makes most Set*DynamicDatas methods replace mUnlockBookIds
    /// with ids drawn from local player data; any other value keeps the page's ids.
    /// </summary>
    private static int mDataFromIndex = 0;
    /// <summary>
    /// Ids whose book entries get IsGet; the config field they are matched against depends on the
    /// book type (role_id, build_id, trump_id, item_id, enemy_info_id, event_id, main_id or story
    /// town id).
    /// </summary>
    private static List<int> mUnlockBookIds = new List<int>();
    /// <summary>
    /// Ids whose entries get IsNew, read from the page's top-level 'new' array; the Monster page
    /// path rebuilds it from event ids.
    /// </summary>
    private static List<int> mNewBookIds = new List<int>();

    /// <summary>
    /// The gallery_ex block's 'from'; only the Monster book reads it, and only a value of exactly 1
    /// triggers the extra pass.
    /// </summary>
    private static int mGalleryExDataFromIndex = 0;
    /// <summary>
    /// Enemy config ids from gallery_ex, rewritten in place into enemy info ids by
    /// SetMonsterDynamicDatas.
    /// </summary>
    private static List<int> mGalleryExIds = new List<int>();
    private static List<int> mGalleryExNewIds = new List<int>();

    /// <summary>
    /// Overwritten by every flagging loop with the size of whichever new-id list that loop reads.
    /// </summary>
    private static int mNewTagCount;

    private static int mNewRoleVoiceTagCount;

    /// <summary>
    /// Voice models for the role last passed to SetRoleVoiceConfigs; ParseRoleVoicePage flags these
    /// objects in place.
    /// </summary>
    public static List<RoleVoiceModel> CacheRoleVoices = new List<RoleVoiceModel>();

    /// <summary>
    /// Unlocked and new voice ids from the last voice page; unlike the book ids they are not
    /// cleared between pages, only replaced when the page supplies them.
    /// </summary>
    private static List<int> mUnlockRoleVoiceBookIds = new List<int>();
    private static List<int> mNewRoleVoiceBookIds = new List<int>();

    public class RoleVoiceModel
    {
        public int RoleID;
        public int RoleVoiceID;
        public bool IsGet;
        public bool IsNew;
        public RoleVoiceConfig Config;


        /// <summary>
        /// IsGet and IsNew start false; within this class only ParseRoleVoicePage sets them.
        /// </summary>
        public static RoleVoiceModel Create(int roleID, int voiceID,RoleVoiceConfig config)
        {
            return new RoleVoiceModel { RoleID = roleID, RoleVoiceID = voiceID, Config = config};
        }
    }
    public static void SetRoleVoiceConfigs(RoleConfig roleConfig)
    {
        // Cleared first so a null role, or a role with no enabled voices, leaves the cache empty
        // rather than holding the previous role's voices.
        CacheRoleVoices.Clear();
        if (roleConfig == null)
        {
            return;
        }

        // Only voices whose enable equals 1 and whose role_id matches are cached, in the order
        // ConfigListWith returns them.
        var rovieceConfigs = ConfigModel<RoleVoiceConfig>.Datas.ConfigListWith((config) =>
        {
            return config.enable == 1 && config.role_id == roleConfig.role_id;
        });

        if (rovieceConfigs == null || rovieceConfigs.Count == 0)
        {
            return;
        }

        foreach (var item in rovieceConfigs)
        {
            CacheRoleVoices.Add(RoleVoiceModel.Create(item.role_id, item.id, item));
        }
    }

    /// <summary>
    /// Flags CacheRoleVoices from a voice page, so SetRoleVoiceConfigs must run for the role first;
    /// voice ids with no cached model are ignored.
    /// </summary>
    public static void ParseRoleVoicePage(JsonData data)
    {
        if (data == null) return;
        // Nothing happens unless the 'gallery' block is present; 'new' is read from the top level
        // of data, beside 'gallery', not inside it.
        JsonData jsonData = data["gallery"];
        if (!jsonData.IsEmpty())
        {
            JsonData dataNew = data["new"];
            if (!dataNew.IsEmpty())
            {
                mNewRoleVoiceBookIds = dataNew.ToArray().ToIntList();
            }

            JsonData jsonDataData = jsonData["data"];
            // A missing or non-array 'data' leaves the unlock list from the previous voice page in
            // place.
            if (!jsonDataData.IsEmpty() && jsonDataData.IsArray)
            {
                mUnlockRoleVoiceBookIds = jsonDataData.ToArray().ToIntList();
            }

            if (mUnlockRoleVoiceBookIds != null && mUnlockRoleVoiceBookIds.Count > 0)
            {
                // Each unlock id marks its voice as got. New ids are checked by the same index, so
                // with unlock [3,4,5] and new [4] only new[0] = 4 is looked up, at i = 0; new ids
                // beyond the unlock count are never checked.
                for (int i = 0; i < mUnlockRoleVoiceBookIds.Count; i++)
                {
                    var id = CacheRoleVoices.FindEx((c) => { return mUnlockRoleVoiceBookIds[i] == c.RoleVoiceID; });
                    if (id != null)
                    {
                        // Inside the null check this always assigns true.
                        id.IsGet = id != null;
                    }
                    mNewRoleVoiceTagCount = mNewRoleVoiceBookIds.Count;
                    if (mNewRoleVoiceBookIds != null && mNewRoleVoiceTagCount > 0 && i < mNewRoleVoiceTagCount)
                    {
                        id = CacheRoleVoices.FindEx((c) => { return mNewRoleVoiceBookIds[i] == c.RoleVoiceID; });
                        if (id != null)
                        {
                            id.IsNew = id != null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Entry point for a book page. All book-id state is cleared first, so a page without 'gallery'
    /// leaves the unlock and new lists empty with 'from' 0, which then sends the flagging methods
    /// to local data.
    /// </summary>
    public static void ParsePage(JsonData data)
    {
        if (data == null) return;
        mUnlockBookIds.Clear();
        mNewBookIds.Clear();
        mDataFromIndex = 0;

        mGalleryExIds.Clear();
        mGalleryExNewIds.Clear();
        mGalleryExDataFromIndex = 0;

        JsonData jsonData = data["gallery"];
        if (!jsonData.IsEmpty())
        {
            JsonData dataNew = data["new"];
            if (!dataNew.IsEmpty())
            {
                // Replaces the cleared list with a new one; when 'new' is absent the cleared list
                // stays.
                mNewBookIds = dataNew.ToArray().ToIntList();
            }

            // Array data holds plain unlock ids. Object data is parsed into ActivityBookDatas by
            // round-tripping through JSON text, and mUnlockBookIds then stays empty.
            if (jsonData["data"].IsArray)
            {
                mUnlockBookIds = jsonData["data"].ToArray().ToIntList();
            }
            else
            {
                ActivityBookDatas = JsonMapper.ToObject<BookModel.ActivityBookDictionary>(jsonData["data"].ToJson());

            }

            // Read whichever form the data took; 0 here selects local rebuilding downstream.
            mDataFromIndex = jsonData["from"].ToInt();
        }

        // Optional second block, read the same way but with no object form; its ids are only used
        // by SetMonsterDynamicDatas.
        JsonData jsonData_Ex = data["gallery_ex"];
        if (!jsonData_Ex.IsEmpty())
        {
            JsonData dataNewEx = data["new_ex"];
            if (!dataNewEx.IsEmpty())
            {
                mGalleryExNewIds = dataNewEx.ToArray().ToIntList();
            }

            if (jsonData_Ex["data"].IsArray)
            {
                mGalleryExIds = jsonData_Ex["data"].ToArray().ToIntList();
            }

            mGalleryExDataFromIndex = jsonData_Ex["from"].ToInt();
        }

        // Flags only the book currently selected, so SelectedBookType must be set before the page
        // is parsed; Story further dispatches on SelectedBookTabType.
        switch (SelectedBookType)
        {
            case BookType.Role:
                SetRoleDynamicDatas();
                break;
            case BookType.Building:
                SetBuildingDynamicDatas();
                break;
            case BookType.Trump:
                SetTrumpDynamicDatas();
                break;
            case BookType.Monster:
                SetMonsterDynamicDatas();
                break;
            case BookType.Prop:
                SetPropDynamicDatas();
                break;
            case BookType.Gift:
                SetGiftDynamicDatas();
                break;
            case BookType.Story:
                SetStoryDynamicDatas();
                break;
            case BookType.Memory:
                SetMemoryDynamicDatas();
                break;
        }
    }

    /// <summary>
    /// Resets every role entry before flagging, so entries missing from this page's ids end up
    /// neither got nor new.
    /// </summary>
    public static void SetRoleDynamicDatas()
    {
        for (int i = 0, len = RoleBookConfigs.Count; i < len; i++)
        {
            RoleBookConfigs[i].IsNew = false;
            RoleBookConfigs[i].IsGet = false;
        }

        // With 'from' 0 the page's unlock ids are discarded and replaced with the config ids of
        // the roles the player holds locally; the page's new ids are kept.
        if (mDataFromIndex == 0)
        {
            List<RoleModel> datas = UserModel<RoleModel, RoleConfig>.List();
            mUnlockBookIds.Clear();
            for (int i = 0, len = datas.Count; i < len; i++)
            {
                mUnlockBookIds.Add(datas[i].config_id);
            }
        }

        if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
        {
            for (int i = 0; i < mUnlockBookIds.Count; i++)
            {
                // Looks up by role_id; an id with no book entry is skipped, and inside the null
                // check the assignment is always true.
                RoleConfig itemGet = RoleBookConfigs.FindEx((c) => { return mUnlockBookIds[i] == c.role_id; });
                if (itemGet != null)
                {
                    itemGet.IsGet = itemGet != null;
                }
                // mNewTagCount is shared static state. Each loop overwrites it with the current
                // new-id count.
                mNewTagCount = mNewBookIds.Count;
                // Pairs new ids with unlock ids by index: unlock [7,8,9] with new [9] checks
                // new[0] only at i = 0 and marks role 9 new; with an empty unlock list no entry is
                // ever marked new.
                if (mNewBookIds != null && mNewTagCount > 0 && i < mNewTagCount)
                {
                    RoleConfig itemNew = RoleBookConfigs.FindEx((c) => { return mNewBookIds[i] == c.role_id; });
                    if (itemNew != null)
                    {
                        itemNew.IsNew = itemNew != null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The decorate tab shows every building as got with no new tag and ignores the page; other
    /// tabs flag by build_id like the role book. SelectedBookTabType must be set before this runs.
    /// </summary>
    public static void SetBuildingDynamicDatas()
    {
        if (SelectedBookTabType == BookTabType.Building_Decorate)
        {
            for (int i = 0, len = BuildingBookConfigs.Count; i < len; i++)
            {
                BuildingBookConfigs[i].IsNew = false;
                BuildingBookConfigs[i].IsGet = true;
            }
        }
        else
        {
            for (int i = 0, len = BuildingBookConfigs.Count; i < len; i++)
            {
                BuildingBookConfigs[i].IsNew = false;
                BuildingBookConfigs[i].IsGet = false;
            }


            // Rebuilds the unlock ids from the player's building models when 'from' is 0.
            if (mDataFromIndex == 0)
            {
                List<BuildingModel> datas = UserModel<BuildingModel, BuildingConfig>.List();
                mUnlockBookIds.Clear();
                for (int i = 0, len = datas.Count; i < len; i++)
                {
                    mUnlockBookIds.Add(datas[i].config_id);
                }
            }

            if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
            {
                for (int i = 0; i < mUnlockBookIds.Count; i++)
                {
                    BuildingConfig itemGet = BuildingBookConfigs.FindEx((c) => { return mUnlockBookIds[i] == c.build_id; });
                    if (itemGet != null)
                    {
                        itemGet.IsGet = itemGet != null;
                    }
                    mNewTagCount = mNewBookIds.Count;
                    if (mNewBookIds != null && mNewTagCount > 0 && i < mNewTagCount)
                    {
                        BuildingConfig itemNew = BuildingBookConfigs.FindEx((c) => { return mNewBookIds[i] == c.build_id; });
                        if (itemNew != null)
                        {
                            itemNew.IsNew = itemNew != null;
                        }
                    }
                }
            }




        }
    }



    /// <summary>
    /// Same reset, local rebuild and index-paired flagging as the role book, matching ids against
    /// trump_id and using the player's trump models.
    /// </summary>
    public static void SetTrumpDynamicDatas()
    {
        for (int i = 0, len = TrumpBookConfigs.Count; i < len; i++)
        {
            TrumpBookConfigs[i].IsNew = false;
            TrumpBookConfigs[i].IsGet = false;
        }

        if (mDataFromIndex == 0)
        {
            List<TrumpModel> datas = UserModel<TrumpModel, TrumpConfig>.List();
            mUnlockBookIds.Clear();
            for (int i = 0, len = datas.Count; i < len; i++)
            {
                mUnlockBookIds.Add(datas[i].config_id);
            }
        }

        if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
        {
            for (int i = 0; i < mUnlockBookIds.Count; i++)
            {
                TrumpConfig itemGet = TrumpBookConfigs.FindEx((c) => { return mUnlockBookIds[i] == c.trump_id; });
                if (itemGet != null)
                {
                    itemGet.IsGet = itemGet != null;
                }
                mNewTagCount = mNewBookIds.Count;
                if (mNewBookIds != null && mNewTagCount > 0 && i < mNewTagCount)
                {
                    TrumpConfig itemNew = TrumpBookConfigs.FindEx((c) => { return mNewBookIds[i] == c.trump_id; });
                    if (itemNew != null)
                    {
                        itemNew.IsNew = itemNew != null;
                    }
                }
            }
        }
    }




    /// <summary>
    /// Every prop entry is shown as got and none as new; the page's ids are not consulted.
    /// </summary>
    public static void SetPropDynamicDatas()
    {
        for (int i = 0, len = PropBookConfigs.Count; i < len; i++)
        {
            PropBookConfigs[i].IsNew = false;
            PropBookConfigs[i].IsGet = true;
        }
    }

    /// <summary>
    /// Flags gift entries by item_id; with 'from' 0 the unlock ids come from every item model the
    /// player holds, and an owned item with no entry in GiftBookConfigs is simply not found.
    /// </summary>
    public static void SetGiftDynamicDatas()
    {
        for (int i = 0, len = GiftBookConfigs.Count; i < len; i++)
        {
            GiftBookConfigs[i].IsNew = false;
            GiftBookConfigs[i].IsGet = false;
        }

        if (mDataFromIndex == 0)
        {
            List<ItemModel> datas = UserModel<ItemModel, ItemConfig>.List();
            mUnlockBookIds.Clear();
            for (int i = 0, len = datas.Count; i < len; i++)
            {
                mUnlockBookIds.Add(datas[i].config_id);
            }
        }

        if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
        {
            for (int i = 0; i < mUnlockBookIds.Count; i++)
            {
                ItemConfig itemGet = GiftBookConfigs.FindEx((c) => { return mUnlockBookIds[i] == c.item_id; });
                if (itemGet != null)
                {
                    itemGet.IsGet = itemGet != null;
                }

                mNewTagCount = mNewBookIds.Count;
                if (mNewBookIds != null && mNewTagCount > 0 && i < mNewTagCount)
                {
                    ItemConfig itemNew = GiftBookConfigs.FindEx((c) => { return mNewBookIds[i] == c.item_id; });
                    if (itemNew != null)
                    {
                        itemNew.IsNew = itemNew != null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Monster unlock ids from the page are map event ids, not enemy ids, so both branches turn
    /// them into enemy_info_id values before flagging MonsterBookConfigs.
    /// </summary>
    public static void SetMonsterDynamicDatas()
    {
        for (int i = 0, len = MonsterBookConfigs.Count; i < len; i++)
        {
            MonsterBookConfigs[i].IsNew = false;
            MonsterBookConfigs[i].IsGet = false;
        }

        // Local path: every explored map event's battle list is expanded through each battle's
        // enemy_ids into EnemyInfoConfig ids, keeping each id once. This branch leaves mNewBookIds
        // as the page supplied it.
        if (mDataFromIndex == 0)
        {
            mUnlockBookIds.Clear();
            List<MapEventModel> datas = UserModel<MapEventModel, MapEventConfig>.ListWith((pair) =>
            {
                return pair.isExplored;
            });

            foreach (var item in datas)
            {
                var battleList = BattleConfig.DataWithBattleId[item.Config.battle_id];
                for (int i = 0, leni = battleList.Count; i < leni; i++)
                {
                    for (int j = 0, lenj = battleList[i].enemy_ids.Count; j < lenj; j++)
                    {
                        // enemy_ids entries are converted with ToInt before the EnemyConfig
                        // lookup.
                        EnemyConfig config = ConfigModel<EnemyConfig>.Get(battleList[i].enemy_ids[j].ToInt());

                        EnemyInfoConfig enemyinfo = ConfigModel<EnemyInfoConfig>.Get(config.enemy_info_id);

                        if (!mUnlockBookIds.Exists((c) => { return c == enemyinfo.enemy_info_id; }))
                        {
                            mUnlockBookIds.Add(enemyinfo.enemy_info_id);
                        }
                    }
                }
            }

        }
        else
        {
            // Page path: unlock ids also listed as new are split off so old events are expanded
            // first. Because ids are kept once, an enemy reachable from both is recorded as not
            // new: old event yields enemy 5, new event yields 5 and 7, giving unlock [5,7] and new
            // [7].
            List<int> oldIds = mUnlockBookIds.FindAll((x) => { return !mNewBookIds.Contains(x); });
            List<int> newIds = new List<int>(mNewBookIds);

            // Both lists are cleared before refilling because getMonsterInfo appends to them; the
            // copies above keep the event ids.
            mUnlockBookIds.Clear();
            mNewBookIds.Clear();

            getMonsterInfo(oldIds);
            getMonsterInfo(newIds, true);
        }

        if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
        {
            for (int i = 0; i < mUnlockBookIds.Count; i++)
            {
                EnemyInfoConfig itemGet = MonsterBookConfigs.FindEx((c) => { return mUnlockBookIds[i] == c.enemy_info_id; });
                if (itemGet != null)
                {
                    itemGet.IsGet = itemGet != null;
                }
                mNewTagCount = mNewBookIds.Count;
                if (mNewBookIds != null && mNewTagCount > 0 && i < mNewTagCount)
                {
                    EnemyInfoConfig itemNew = MonsterBookConfigs.FindEx((c) => { return mNewBookIds[i] == c.enemy_info_id; });
                    if (itemNew != null)
                    {
                        itemNew.IsNew = itemNew != null;
                    }
                }
            }
        }

        // The gallery_ex pass runs only when its 'from' is exactly 1. It rebuilds the ex lists the
        // same old-then-new way from enemy config ids, then sets further flags on the same entries
        // without resetting those set above.
        if (mGalleryExDataFromIndex == 1)
        {
            List<int> oldIds_ex = mGalleryExIds.FindAll((x) => { return !mGalleryExNewIds.Contains(x); });
            List<int> newIds_ex = new List<int>(mGalleryExNewIds);

            mGalleryExIds.Clear();
            mGalleryExNewIds.Clear();

            getMonsterInfoEx(oldIds_ex);
            getMonsterInfoEx(newIds_ex, true);

            if (mGalleryExIds != null && mGalleryExIds.Count > 0)
            {
                for (int i = 0; i < mGalleryExIds.Count; i++)
                {
                    EnemyInfoConfig itemGet = MonsterBookConfigs.FindEx((c) => { return mGalleryExIds[i] == c.enemy_info_id; });
                    if (itemGet != null)
                    {
                        itemGet.IsGet = itemGet != null;
                    }
                    // From here mNewTagCount holds the gallery_ex new count.
                    mNewTagCount = mGalleryExNewIds.Count;
                    if (mGalleryExNewIds != null && mNewTagCount > 0 && i < mNewTagCount)
                    {
                        EnemyInfoConfig itemNew = MonsterBookConfigs.FindEx((c) => { return mGalleryExNewIds[i] == c.enemy_info_id; });
                        if (itemNew != null)
                        {
                            itemNew.IsNew = itemNew != null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps enemy config ids to enemy info ids, skipping ids whose EnemyConfig or EnemyInfoConfig
    /// is missing, and appends each info id once to mGalleryExIds; with isNew it also goes to
    /// mGalleryExNewIds, but only when first added.
    /// </summary>
    private static void getMonsterInfoEx(List<int> datas, bool isNew = false)
    {
        for (int i = 0, len = datas.Count; i < len; i++)
        {
            EnemyConfig config = ConfigModel<EnemyConfig>.Get(datas[i]);
            if (config == null) continue;

            EnemyInfoConfig enemyinfo = ConfigModel<EnemyInfoConfig>.Get(config.enemy_info_id);
            if (enemyinfo == null) continue;

            if (!mGalleryExIds.Exists((c) => { return c == enemyinfo.enemy_info_id; }))
            {
                mGalleryExIds.Add(enemyinfo.enemy_info_id);

                if (isNew)
                {
                    mGalleryExNewIds.Add(enemyinfo.enemy_info_id);
                }
            }
        }
    }

    /// <summary>
    /// Expands map event ids through their battle's enemy configs into enemy info ids, appending
    /// each once to mUnlockBookIds and, with isNew, to mNewBookIds; unknown event ids are skipped.
    /// The caller clears both lists first.
    /// </summary>
    private static void getMonsterInfo(List<int> datas, bool isNew = false)
    {
        for (int i = 0, len = datas.Count; i < len; i++)
        {
            MapEventConfig eventConfig = ConfigModel<MapEventConfig>.Get(datas[i]);
            if (eventConfig != null)
            {
                List<EnemyConfig> enemyConfigs = BattleConfig.GetEnemeyWithBattleId(eventConfig.battle_id);
                if (enemyConfigs == null || enemyConfigs.Count == 0)
                {
                    // An event whose battle has no enemies is skipped, and the remaining event
                    // ids are still processed in this call.
                    continue;
                }

                for (int j = 0, len2 = enemyConfigs.Count; j < len2; j++)
                {
                    EnemyInfoConfig enemyinfo = ConfigModel<EnemyInfoConfig>.Get(enemyConfigs[j].enemy_info_id);
                    if (!mUnlockBookIds.Exists((c) => { return c == enemyinfo.enemy_info_id; }))
                    {
                        mUnlockBookIds.Add(enemyinfo.enemy_info_id);

                        if (isNew)
                        {
                            mNewBookIds.Add(enemyinfo.enemy_info_id);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dispatches on the selected story tab; the special and activity tabs set no flags.
    /// </summary>
    public static void SetStoryDynamicDatas()
    {

        switch (SelectedBookTabType)
        {
            case BookTabType.Story_BYTown:
                SetBYTownStoryDynamicDatas();
                break;
            case BookTabType.Story_Main:
                SetMainStoryDynamicDatas();
                break;
            case BookTabType.Story_Role:
                SetRoleStoryDynamicDatas();
                break;
            case BookTabType.Story_Explore_Main:
            case BookTabType.Story_Explore_Free:
                SetExploreStoryDynamicDatas();
                break;
            case BookTabType.Story_Special:
            case BookTabType.Story_Activity:
                break;
        }
    }

    public static void SetActivityStoryDynamicDatas()
    {
    }

    /// <summary>
    /// Flags the role story list exactly like the role book, by role_id, using owned roles when
    /// 'from' is 0; the per-role story lists in RoleStoryBookDicts are not flagged here.
    /// </summary>
    public static void SetRoleStoryDynamicDatas()
    {
        for (int i = 0, len = RoleStoryBookConfigs.Count; i < len; i++)
        {
            RoleStoryBookConfigs[i].IsGet = false;
            RoleStoryBookConfigs[i].IsNew = false;
        }

        if (mDataFromIndex == 0)
        {
            List<RoleModel> datas = UserModel<RoleModel, RoleConfig>.List();
            mUnlockBookIds.Clear();
            for (int i = 0, len = datas.Count; i < len; i++)
            {
                mUnlockBookIds.Add(datas[i].config_id);
            }
        }

        if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
        {
            for (int i = 0; i < mUnlockBookIds.Count; i++)
            {
                RoleConfig itemGet = RoleStoryBookConfigs.FindEx((c) => { return mUnlockBookIds[i] == c.role_id; });
                if (itemGet != null)
                {
                    itemGet.IsGet = itemGet != null;
                }

                mNewTagCount = mNewBookIds.Count;
                if (mNewBookIds != null && mNewTagCount > 0 && i < mNewTagCount)
                {
                    RoleConfig itemNew = RoleStoryBookConfigs.FindEx((c) => { return mNewBookIds[i] == c.role_id; });
                    if (itemNew != null)
                    {
                        itemNew.IsNew = itemNew != null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds MainStoryBookConfigs on every call. With 'from' 0 the unlock ids become the ids of
    /// main story towns that are opened and whose Condition allows entry.
    /// </summary>
    public static void SetMainStoryDynamicDatas()
    {
        if (mDataFromIndex == 0)
        {
            List<StoryTownConfig> datas = ConfigModel<StoryTownConfig>.Datas.ConfigListWith((config) =>
            {
                return config.type == (int)StoryTownType.Main
                    && config.isOpened && config.Condition.CanEnter();
            });

            mUnlockBookIds.Clear();
            for (int i = 0, len = datas.Count; i < len; i++)
            {
                mUnlockBookIds.Add(datas[i].id);
            }
        }

        // Cleared before the check below, so an empty unlock list leaves the visible list empty.
        MainStoryBookConfigs.Clear();
        if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
        {
            // Walks every main town, not just unlocked ones, so IsNew is rewritten on each; IsGet
            // is only ever set to true here, so a town missing from the unlock ids keeps its
            // earlier IsGet.
            var configList = ConfigModel<StoryTownConfig>.Datas.ConfigListWith((config) =>
            {
                return config.type == (int)StoryTownType.Main;
            });

            foreach (var config in configList)
            {
                // IsNew is set from the current mNewBookIds on these shared configs.
                if (mNewBookIds != null)
                {
                    config.IsNew = mNewBookIds.FindIndex((c) => { return c == config.id; }) != -1;
                }

                if (mUnlockBookIds.FindIndex((c) => { return c == config.id; }) != -1)
                {
                    config.IsGet = true;
                    MainStoryBookConfigs.Add(config);
                }
            }

            // Highest gallery_story first, then ascending id.
            MainStoryBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
        }
    }

    /// <summary>
    /// Same procedure as the main story list, for towns of the BaiYe type, filling
    /// BYTownStoryBookConfigs.
    /// </summary>
    public static void SetBYTownStoryDynamicDatas()
    {
        if (mDataFromIndex == 0)
        {
            List<StoryTownConfig> datas = ConfigModel<StoryTownConfig>.Datas.ConfigListWith((config) =>
            {
                return config.type == (int)StoryTownType.BaiYe
                    && config.isOpened && config.Condition.CanEnter();
            });

            mUnlockBookIds.Clear();
            for (int i = 0, len = datas.Count; i < len; i++)
            {
                mUnlockBookIds.Add(datas[i].id);
            }
        }

        BYTownStoryBookConfigs.Clear();
        if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
        {
            var configList = ConfigModel<StoryTownConfig>.Datas.ConfigListWith((config) =>
            {
                return config.type == (int)StoryTownType.BaiYe;
            });

            foreach (var config in configList)
            {
                if (mNewBookIds != null)
                {
                    config.IsNew = mNewBookIds.FindIndex((c) => { return c == config.id; }) != -1;
                }

                if (mUnlockBookIds.FindIndex((c) => { return c == config.id; }) != -1)
                {
                    config.IsGet = true;
                    BYTownStoryBookConfigs.Add(config);
                }
            }

            BYTownStoryBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
        }
    }

    /// <summary>
    /// Flags three linked lists from event ids: each unlocked event marks its map (matched by
    /// map_id) and explore entry (matched by explore_id) as got, so a map counts as got once any of
    /// its book events is. Only event entries get IsNew.
    /// </summary>
    public static void SetExploreStoryDynamicDatas()
    {
        for (int i = 0, len = ExploreStoryEventBookConfigs.Count; i < len; i++)
        {
            ExploreStoryEventBookConfigs[i].IsGet = false;
            ExploreStoryEventBookConfigs[i].IsNew = false;
        }

        for (int i = 0, len = ExploreStoryExploreBookConfigs.Count; i < len; i++)
        {
            ExploreStoryExploreBookConfigs[i].IsGet = false;
            ExploreStoryExploreBookConfigs[i].IsNew = false;
        }

        for (int i = 0, len = ExploreStoryMapBookConfigs.Count; i < len; i++)
        {
            ExploreStoryMapBookConfigs[i].IsGet = false;
            ExploreStoryMapBookConfigs[i].IsNew = false;
        }


        // Local path: ids of every explored map event, with or without a book entry; ids without
        // one are skipped below.
        if (mDataFromIndex == 0)
        {
            List<MapEventModel> datas = UserModel<MapEventModel, MapEventConfig>.ListWith((pair) =>
            {
                return pair.isExplored;
            });

            mUnlockBookIds.Clear();
            for (int i = 0, len = datas.Count; i < len; i++)
            {
                mUnlockBookIds.Add(datas[i].Config.event_id);
            }
        }

        if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
        {
            for (int i = 0; i < mUnlockBookIds.Count; i++)
            {
                MapEventConfig itemGet = ExploreStoryEventBookConfigs.FindEx((c) => { return mUnlockBookIds[i] == c.event_id; });
                if (itemGet != null)
                {
                    itemGet.IsGet = itemGet != null;

                    var mapItem = ExploreStoryMapBookConfigs.FindIndex((p) => { return p.map_id == itemGet.map_id; });
                    if (mapItem >= 0)
                    {
                        ExploreStoryMapBookConfigs[mapItem].IsGet = true;
                    }

                    var exploreItem = ExploreStoryExploreBookConfigs.FindIndex((p) => { return p.explore_id == itemGet.explore_id; });
                    if (exploreItem >= 0)
                    {
                        ExploreStoryExploreBookConfigs[exploreItem].IsGet = true;
                    }


                }

                mNewTagCount = mNewBookIds.Count;
                if (mNewBookIds != null && mNewTagCount > 0 && i < mNewTagCount)
                {
                    MapEventConfig itemNew = ExploreStoryEventBookConfigs.FindEx((c) => { return mNewBookIds[i] == c.event_id; });
                    if (itemNew != null)
                    {
                        itemNew.IsNew = itemNew != null;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Matches by main_id; with 'from' 0 the ids come from the player's memory models.
    /// MemoryBookConfigs keeps one config per gallery_id, so FindEx returns the first entry with a
    /// matching main_id.
    /// </summary>
    public static void SetMemoryDynamicDatas()
    {
        for (int i = 0, len = MemoryBookConfigs.Count; i < len; i++)
        {
            MemoryBookConfigs[i].IsGet = false;
            MemoryBookConfigs[i].IsNew = false;
        }

        if (mDataFromIndex == 0)
        {
            List<MemoryModel> datas = UserModel<MemoryModel, MemoryConfig>.List();
            mUnlockBookIds.Clear();
            for (int i = 0, len = datas.Count; i < len; i++)
            {
                mUnlockBookIds.Add(datas[i].Config.main_id);
            }
        }

        if (mUnlockBookIds != null && mUnlockBookIds.Count > 0)
        {
            for (int i = 0; i < mUnlockBookIds.Count; i++)
            {
                MemoryConfig itemGet = MemoryBookConfigs.FindEx((c) => { return mUnlockBookIds[i] == c.main_id; });
                if (itemGet != null)
                {
                    itemGet.IsGet = itemGet != null;
                }

                mNewTagCount = mNewBookIds.Count;
                if (mNewBookIds != null && mNewTagCount > 0 && i < mNewTagCount)
                {
                    MemoryConfig itemNew = MemoryBookConfigs.FindEx((c) => { return mNewBookIds[i] == c.main_id; });
                    if (itemNew != null)
                    {
                        itemNew.IsNew = itemNew != null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the role list once; after it has entries every call returns at once, so later config
    /// changes are not picked up.
    /// </summary>
    public static void SetRoleBookInfos()
    {
        if (RoleBookConfigs != null && RoleBookConfigs.Count > 0)
        {
            return;
        }

        RoleBookConfigs.Clear();
        // Roles with gallery_id -1 are left out; the rest are ordered by gallery_id.
        var configList = ConfigModel<RoleConfig>.Datas.ConfigListWith((config) =>
        {
            return config.gallery_id != -1;
        });

        foreach (var config in configList)
        {
            RoleBookConfigs.Add(config);
        }

        RoleBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
    }

    /// <summary>
    /// Includes every building config, unfiltered, ordered by build_id.
    /// </summary>
    public static void SetBuildingBookInfos()
    {
        if (BuildingBookConfigs != null && BuildingBookConfigs.Count > 0)
        {
            return;
        }

        BuildingBookConfigs.Clear();
        var configList = ConfigModel<BuildingConfig>.Datas;

        foreach (var pair in configList)
        {
            var config = pair.Value;
            BuildingBookConfigs.Add(config);
        }

        BuildingBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
    }



    /// <summary>
    /// Same one-time build as the role list, over trump configs whose gallery_id is not -1.
    /// </summary>
    public static void SetTrumpBookInfos()
    {
        if (TrumpBookConfigs != null && TrumpBookConfigs.Count > 0)
        {
            return;
        }

        TrumpBookConfigs.Clear();
        var configList = ConfigModel<TrumpConfig>.Datas.ConfigListWith((config) =>
        {
            return config.gallery_id != -1;
        });

        foreach (var config in configList)
        {
            TrumpBookConfigs.Add(config);
        }

        TrumpBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
    }




    /// <summary>
    /// Same one-time build, over enemy info configs whose gallery_id is not -1, ordered by
    /// gallery_id.
    /// </summary>
    public static void SetMonsterBookInfos()
    {
        if (MonsterBookConfigs != null && MonsterBookConfigs.Count > 0)
        {
            return;
        }

        MonsterBookConfigs.Clear();
        var configList = ConfigModel<EnemyInfoConfig>.Datas.ConfigListWith((config) =>
        {
            return config.gallery_id != -1;
        });

        foreach (var config in configList)
        {
            MonsterBookConfigs.Add(config);
        }

        MonsterBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
    }

    /// <summary>
    /// Items with a positive tag_in_book, ordered by item_id.
    /// </summary>
    public static void SetPropBookInfos()
    {
        if (PropBookConfigs != null && PropBookConfigs.Count > 0)
        {
            return;
        }

        PropBookConfigs.Clear();
        var configList = ConfigModel<ItemConfig>.Datas.ConfigListWith((config) =>
        {
            return config.tag_in_book > 0;
        });

        foreach (var config in configList)
        {
            PropBookConfigs.Add(config);
        }

        PropBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
    }

    /// <summary>
    /// Uses the same filter and order as the prop list, so both lists cover the same set of items;
    /// only their flagging differs.
    /// </summary>
    public static void SetGiftBookInfos()
    {
        if (GiftBookConfigs != null && GiftBookConfigs.Count > 0)
        {
            return;
        }

        GiftBookConfigs.Clear();
        var configList = ConfigModel<ItemConfig>.Datas.ConfigListWith((config) =>
        {
            return config.tag_in_book > 0;
        });

        foreach (var config in configList)
        {
            GiftBookConfigs.Add(config);
        }

        GiftBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
    }

    /// <summary>
    /// Builds the role list and, for each role, every StoryConfig whose role_id matches. The
    /// one-time check looks only at RoleStoryBookConfigs, and Dictionary.Add throws if two included
    /// role configs share a role_id.
    /// </summary>
    public static void SetRoleStoryBookInfos()
    {
        if (RoleStoryBookConfigs != null && RoleStoryBookConfigs.Count > 0)
        {
            return;
        }

        RoleStoryBookConfigs.Clear();
        RoleStoryBookDicts.Clear();
        var configList = ConfigModel<RoleConfig>.Datas.ConfigListWith((config) =>
        {
            return config.gallery_id != -1;
        });

        foreach (var config in configList)
        {
            RoleStoryBookConfigs.Add(config);

            // The per-role story lists are stored unsorted.
            var enabledConfigList = ConfigModel<StoryConfig>.Datas.ConfigListWith((m) =>
            {
                return m.role_id == config.role_id;
            });

            RoleStoryBookDicts.Add(config.role_id, enabledConfigList);
        }

        RoleStoryBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
    }

    public static void SetMainStoryBookInfos()
    {
    }




    public static void SetBYTownStoryBookInfos()
    {
    }

    /// <summary>
    /// Event list: monster, event and loot chest map events, skipping any whose script_begin and
    /// script_after are both null or empty, ordered by event_id. The one-time check looks only at
    /// this list, so the map and explore lists are rebuilt only together with it.
    /// </summary>
    public static void SetExploreStoryBookInfos()
    {
        if (ExploreStoryEventBookConfigs != null && ExploreStoryEventBookConfigs.Count > 0)
        {
            return;
        }

        ExploreStoryEventBookConfigs.Clear();
        var configList = ConfigModel<MapEventConfig>.Datas.ConfigListWith((config) =>
        {
            return config.event_type == (int)MapEventType.Monster
                || config.event_type == (int)MapEventType.Events
                || config.event_type == (int)MapEventType.LootChest;
        });

        foreach (var config in configList)
        {
            if (string.IsNullOrEmpty(config.script_begin) && string.IsNullOrEmpty(config.script_after))
            {
                continue;
            }

            ExploreStoryEventBookConfigs.Add(config);
        }

        ExploreStoryEventBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });



        // Maps with map_type 0, ordered by sort; the field is replaced by a new list, so
        // references held to the previous list stop seeing updates.
        var mapList = ConfigModel<MapConfig>.Datas.ConfigListWith((config) =>
        {
            return config.map_type == 0;
        });

        ExploreStoryMapBookConfigs = new List<MapConfig>(mapList);
        ExploreStoryMapBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });


        // Explore configs with a positive explore_id, ordered by explore_id.
        var exploreList = ConfigModel<MapExploreConfig>.Datas.ConfigListWith((config) =>
        {
            return config.explore_id > 0;
        });

        ExploreStoryExploreBookConfigs = new List<MapExploreConfig>(exploreList);
        ExploreStoryExploreBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });

    }

    /// <summary>
    /// Memories whose gallery_id is neither -1 nor 0; when several share a gallery_id only the
    /// first met is kept, so two configs with gallery_id 4 give one entry.
    /// </summary>
    public static void SetMemoryBookInfos()
    {
        if (MemoryBookConfigs != null && MemoryBookConfigs.Count > 0)
        {
            return;
        }

        MemoryBookConfigs.Clear();
        var configList = ConfigModel<MemoryConfig>.Datas.ConfigListWith((config) =>
        {
            return config.gallery_id != -1 && config.gallery_id != 0 ;
        });

        foreach (var config in configList)
        {
            if(!MemoryBookConfigs.Exists((m) => {return m.gallery_id == config.gallery_id;}))
            {
                MemoryBookConfigs.Add(config);
            }
        }

        MemoryBookConfigs.Sort((a1, a2) => { return BookSort(a1, a2); });
    }


    /// <summary>
    /// Orders by gallery_id ascending. Equal keys return 1 rather than 0, as in every BookSort
    /// overload, so the comparer never reports two entries as equal.
    /// </summary>
    public static int BookSort(RoleConfig a1, RoleConfig a2)
    {
        if (a1.gallery_id.CompareTo(a2.gallery_id) != 0)
        {
            return a1.gallery_id.CompareTo(a2.gallery_id);
        }

        return 1;
    }

    /// <summary>
    /// Buildings are ordered by build_id, since their list is not filtered by gallery_id.
    /// </summary>
    public static int BookSort(BuildingConfig a1, BuildingConfig a2)
    {
        if (a1.build_id.CompareTo(a2.build_id) != 0)
        {
            return a1.build_id.CompareTo(a2.build_id);
        }

        return 1;
    }


    public static int BookSort(TrumpConfig a1, TrumpConfig a2)
    {
        if (a1.gallery_id.CompareTo(a2.gallery_id) != 0)
        {
            return a1.gallery_id.CompareTo(a2.gallery_id);
        }

        return 1;
    }

    /// <summary>
    /// Used by both the prop and gift lists.
    /// </summary>
    public static int BookSort(ItemConfig a1, ItemConfig a2)
    {
        if (a1.item_id.CompareTo(a2.item_id) != 0)
        {
            return a1.item_id.CompareTo(a2.item_id);
        }

        return 1;
    }

    public static int BookSort(EnemyInfoConfig a1, EnemyInfoConfig a2)
    {
        if (a1.gallery_id.CompareTo(a2.gallery_id) != 0)
        {
            return a1.gallery_id.CompareTo(a2.gallery_id);
        }

        return 1;
    }

    public static int BookSort(StoryConfig a1, StoryConfig a2)
    {
        if (a1.id.CompareTo(a2.id) != 0)
        {
            return a1.id.CompareTo(a2.id);
        }

        return 1;
    }

    /// <summary>
    /// The gallery_story comparison is negated, so a larger value sorts first: gallery_story 3
    /// comes before 1; equal values fall back to ascending id.
    /// </summary>
    public static int BookSort(StoryTownConfig a1, StoryTownConfig a2)
    {
        if (a1.gallery_story.CompareTo(a2.gallery_story) != 0)
        {
            return -a1.gallery_story.CompareTo(a2.gallery_story);
        }

        if (a1.id.CompareTo(a2.id) != 0)
        {
            return a1.id.CompareTo(a2.id);
        }

        return 1;
    }


    /// <summary>
    /// Explore events are ordered by event_id.
    /// </summary>
    public static int BookSort(MapEventConfig a1, MapEventConfig a2)
    {
        if (a1.event_id.CompareTo(a2.event_id) != 0)
        {
            return a1.event_id.CompareTo(a2.event_id);
        }

        return 1;
    }

    public static int BookSort(MemoryConfig a1, MemoryConfig a2)
    {
        if (a1.gallery_id.CompareTo(a2.gallery_id) != 0)
        {
            return a1.gallery_id.CompareTo(a2.gallery_id);
        }

        return 1;
    }

    public static int BookSort(MapExploreConfig a1, MapExploreConfig a2)
    {
        if (a1.explore_id.CompareTo(a2.explore_id) != 0)
        {
            return a1.explore_id.CompareTo(a2.explore_id);
        }

        return 1;
    }

    /// <summary>
    /// Maps are ordered by their sort field rather than by an id.
    /// </summary>
    public static int BookSort(MapConfig a1, MapConfig a2)
    {
        if (a1.sort.CompareTo(a2.sort) != 0)
        {
            return a1.sort.CompareTo(a2.sort);
        }

        return 1;
    }





    /// <summary>
    /// Keeps the last tip across calls.
    /// </summary>
    private static string mTip;

    /// <summary>
    /// Returns a fixed tip string for the selected book type. Role and Building share one, Prop and
    /// Gift share another; Trump and Monster leave mTip as it was, so they return whatever the
    /// previous call set, or null before any.
    /// </summary>
    public static string GetTipContent()
    {
        switch (SelectedBookType)
        {
            case BookType.Role:
            case BookType.Building:
                mTip = "#$7c33c7bd$#";
                break;
            case BookType.Trump:
                break;
            case BookType.Monster:
                break;
            case BookType.Prop:
            case BookType.Gift:
                mTip = "#$8255ef0$#";
                break;
            case BookType.Story:
                mTip = "#$12e52616$#";
                break;
            case BookType.Memory:
                mTip = "#$ee00b100$#";
                break;
        }

        return mTip;
    }

    public static BuildingBookTabType SelectedBuildingBookTabType;
    /// <summary>
    /// Read by ParsePage and GetTipContent to choose which book to flag and which tip to return; it
    /// must name the book being shown when a page is parsed.
    /// </summary>
    public static BookType SelectedBookType;
    /// <summary>
    /// Read by SetBuildingDynamicDatas and SetStoryDynamicDatas to pick the tab-specific path.
    /// </summary>
    public static BookTabType SelectedBookTabType;
    public static string NextStoryName;
}
