/*
 * Groups EmoteConfig entries into groups by item_id and keeps them in one ordered static list,
 * paged six at a time. Init builds the groups and applies the order saved per user. A pseudo group
 * for frequently used emotes is placed at index 0. Update then refills that group and moves
 * recommended groups, and finally calls Reset to go back to the first page. ChangeGroupPos swaps
 * two groups and saves the new order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;

/// <summary>
/// emote组
/// </summary>
public class EmoteGroupModel
{
    public int group_id;

    public EmoteGroupConfig config;

    public ItemConfig itemConfig;

    public bool isRecommended;

    /// <summary>
    /// Its group_id stays 0, which keeps it out of the saved order in SetEmoteGroupSort.
    /// </summary>
    static EmoteGroupModel oftenUseGroup;

    public static EmoteGroupModel selectGroup;

    /// <summary>
    /// Number of groups shown per page. Paging and the placement of recommended groups both use it.
    /// </summary>
    const int numOfPage = 6;

    /// <summary>
    /// A JSON array of group ids in the user's saved order, read in Init and rewritten in
    /// SetEmoteGroupSort.
    /// </summary>
    static JsonData groupSort;

    /// <summary>
    /// A group is open when it has no config or neither a condition nor a cost. A cost requires
    /// owning at least one item whose id is group_id. A condition must pass CanEnter. Both checks
    /// must hold.
    /// </summary>
    public bool isOpen
    {
        get
        {
            if (this.config == null)
                return true;
            if (this.config.EmoteCondition.Unit == null && this.config.EmoteCost.Unit == null)
                return true;
            var canBuy = true;
            if (this.config.EmoteCost.Unit != null)
            {
                var itemModel = UserModel<ItemModel, ItemConfig>.Get(this.group_id.ToString());
                if (itemModel == null || itemModel.num < 1)
                {
                    canBuy = false;
                }
            }
            var canEnter = true;
            if (this.config.EmoteCondition.Unit != null)
            {
                canEnter = this.config.EmoteCondition.CanEnter();
            }
            return canBuy && canEnter;
        }
    }

    public List<EmoteConfig> emoteList = new List<EmoteConfig>();

    public static int pageIndex = 0;

    /// <summary>
    /// Picks the first group that has emotes, which is the frequently used group when it has any.
    /// If groups exist but none has emotes, selectGroup keeps its previous value.
    /// </summary>
    static void Reset()
    {
        pageIndex = 0;
        if (_list.Count > 0)
        {
            foreach (var group in _list)
            {
                if (group.emoteList.Count > 0)
                {
                    selectGroup = group;
                    break;
                }
            }
        }
        else
        {
            selectGroup = null;
        }
    }

    static Dictionary<int, EmoteGroupModel> _datas = new Dictionary<int, EmoteGroupModel>();
    static List<EmoteGroupModel> _list = new List<EmoteGroupModel>();

    /// <summary>
    /// Groups appear in the iteration order of the emote configs unless a saved order exists.
    /// </summary>
    public static void Init()
    {
        _datas.Clear();
        _list.Clear();
        //读取本地保存的排序
        var strSort = LocalData.GetString(LocalDataType.EmoteGroupSort, PlayerModel.I.user_id, string.Empty);
        if (!string.IsNullOrEmpty(strSort))
        {
            groupSort = JsonMapper.ToObject(strSort);
        }
        List<EmoteGroupModel> temp_not_limit = null;
        //以itemId分类
        foreach (var configGroup in ConfigModel<EmoteConfig>.Datas)
        {
            int groupid = configGroup.Value.item_id;
            if (_datas.ContainsKey(groupid))
            {
                _datas[groupid].emoteList.Add(configGroup.Value);
            }
            else
            {
                var egModel = new EmoteGroupModel();
                egModel.group_id = groupid;
                egModel.config = ConfigModel<EmoteGroupConfig>.Get(groupid, true);
                egModel.itemConfig = ConfigModel<ItemConfig>.Get(groupid, true);
                egModel.emoteList.Add(configGroup.Value);
                _datas[groupid] = egModel;
                _list.Add(egModel);
                // A group without an EmoteGroupConfig counts as unrestricted.
                if (egModel.config == null || (egModel.config.EmoteCondition.Unit == null && egModel.config.EmoteCost.Unit == null))
                {
                    if (temp_not_limit == null)
                        temp_not_limit = new List<EmoteGroupModel>();
                    temp_not_limit.Add(egModel);
                }
            }
        }
        //如果没有排序，则先用自定义的方案排序，不用sorid
        if (groupSort == null)
        {
            //将空条件的组放到最前面
            if (temp_not_limit != null)
            {
                foreach (var m in temp_not_limit)
                {
                    _list.Remove(m);
                }
                // Unrestricted groups move to the front and keep their relative order.
                _list.InsertRange(0, temp_not_limit);
            }
        }
        else
        {
            //获取排序好的数组
            var sortList = new List<EmoteGroupModel>();
            // Saved ids come first in saved order, and ids with no group are skipped. Groups not
            // in the saved order follow in their original order.
            var array = groupSort.ToArray();
            foreach (var jdata in array)
            {
                int groupId = jdata.ToInt();
                if (_datas.ContainsKey(groupId))
                {
                    sortList.Add(_datas[groupId]);
                    _list.Remove(_datas[groupId]);
                }
            }
            sortList.AddRange(_list);
            _list = sortList;
        }
        //加入常用emote组
        oftenUseGroup = new EmoteGroupModel();
        // After Init the frequently used group is always at index 0.
        _list.Insert(0, oftenUseGroup);
    }

    public static void Update(JsonData data)
    {
        //常用，根据configid排序
        var constant = data["constant"];
        // The frequently used emotes are replaced only by a non-empty array. Ids with no
        // EmoteConfig are skipped.
        if (constant != null)
        {
            var array = constant.ToArray();
            if (array != null && array.Count > 0)
            {
                oftenUseGroup.emoteList.Clear();
                foreach (JsonData jdata in array)
                {
                    var config = ConfigModel<EmoteConfig>.Get(jdata.ToInt(), true);
                    if (config != null)
                    {
                        oftenUseGroup.emoteList.Add(config);
                    }
                }
            }
        }
        //推荐
        var recommend = data["recommend"];
        if (recommend != null)
        {
            var array = recommend.ToArray();
            if (array != null && array.Count > 0)
            {
                List<EmoteGroupModel> recommendList = new List<EmoteGroupModel>();
                foreach (JsonData jdata in array)
                {
                    int id = jdata.ToInt();
                    if (_datas.ContainsKey(id))
                    {
                        var model = _datas[id];
                        model.isRecommended = true;
                        recommendList.Add(model);
                    }
                }
                //移除列表中的推荐项目
                foreach (var m in recommendList)
                {
                    _list.Remove(m);
                }
                // If everything fits on one page, the recommended groups go at the end. Otherwise
                // the total is above six, so _list.Count is greater than numOfPage minus the
                // recommended count, and each insert index below stays in range.
                if (_list.Count + recommendList.Count <= numOfPage)
                {
                    _list.AddRange(recommendList);
                }
                else
                {
                    //存在常用，则插入到常用下面
                    if (_list.Contains(oftenUseGroup))
                    {
                        if (recommendList.Count <= numOfPage - 1)
                        {
                            // This fills the end of the first page. Example: two recommended
                            // groups are inserted at index 4 and occupy slots 4 and 5. With six or
                            // more, they go right after the frequently used group.
                            _list.InsertRange(numOfPage - recommendList.Count, recommendList);
                        }
                        else
                        {
                            _list.InsertRange(1, recommendList);
                        }
                    }
                    else
                    {
                        if (recommendList.Count <= numOfPage)
                        {
                            _list.InsertRange(numOfPage - recommendList.Count, recommendList);
                        }
                        else
                        {
                            _list.InsertRange(0, recommendList);
                        }
                    }
                }
            }
        }
        // Resets paging and selection after the list has changed.
        Reset();
    }

    /// <summary>
    /// Moves the start back so the last page still shows a full page. Example: with 10 groups and
    /// pageIndex 1, the start is 6 with 4 left, so it becomes 4 and the page shows groups 4–9. With
    /// fewer than six groups the start is clamped to 0.
    /// </summary>
    public static int GetStartIndex()
    {
        int start = pageIndex * numOfPage;
        int next = (_list.Count - start);
        if (next < numOfPage)
        {
            start -= (numOfPage - next);
            if(start < 0)
            {
                start = 0;
            }
        }
        return start;
    }

    /// <summary>
    /// Example: with 10 groups, page 0 gives 6 &lt; 10, true, and page 1 gives 12 &lt; 10, false.
    /// </summary>
    public static bool HaveNextPage()
    {
        return (pageIndex + 1) * numOfPage < _list.Count;
    }

    public static bool HavePreviousPage()
    {
        return pageIndex > 0;
    }

    /// <summary>
    /// Both groups must be in the list. Otherwise IndexOf gives -1 and the indexer throws. The new
    /// order is saved at once.
    /// </summary>
    public static void ChangeGroupPos(EmoteGroupModel m1, EmoteGroupModel m2)
    {
        int index1 = _list.IndexOf(m1);
        int index2 = _list.IndexOf(m2);
        _list[index1] = m2;
        _list[index2] = m1;
        SetEmoteGroupSort();
    }

    /// <summary>
    /// Returns the live list, so callers see later reorders.
    /// </summary>
    public static List<EmoteGroupModel> GetGroupList()
    {
        return _list;
    }

    public static EmoteGroupModel GetByGroupId(int groupId)
    {
        EmoteGroupModel model;
        if (_datas.TryGetValue(groupId, out model))
        {
            return model;
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the saved array from the current order, skipping group ids of 0 or less, and stores
    /// it under the player's user id.
    /// </summary>
    static void SetEmoteGroupSort()
    {
        if (groupSort == null)
        {
            groupSort = new JsonData();
            groupSort.SetJsonType(JsonType.Array);
        }
        else
        {
            groupSort.Clear();
        }
        foreach (var model in _list)
        {
            if (model.group_id > 0)
            {
                groupSort.Add(model.group_id);
            }
        }
        LocalData.SetString(LocalDataType.EmoteGroupSort, PlayerModel.I.user_id, groupSort.ToJson());
    }
}
