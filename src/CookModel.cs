/*
 * Keeps static records of cooked recipes and of the reward ids earned per item recipe. InitJson
 * rebuilds the recipe records from the server list. CookingItem sends a cook request and adds both
 * records only once the request reports success. IsCooked and GetRewardRecordCount read the
 * records back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 存储已经制作的食谱
/// </summary>
public class CookModel
{
    //已制作的食谱记录
    static Dictionary<int, HashSet<Vector3Int>> RecipesRecords = new Dictionary<int, HashSet<Vector3Int>>();

    //奖励记录,第一个int是itemRecipe,第二个记录已经获得的奖励的id
    static Dictionary<int, HashSet<int>> RewardRecords = new Dictionary<int, HashSet<int>>();

    public static bool IsInit { get; private set; }

    /// <summary>
    /// Each record entry has the form "recipeId:id_id_id". For example, "12:3_5_7" marks recipe 12
    /// cooked with the key (3,5,7). RewardRecords is not cleared here, so earlier reward records
    /// remain.
    /// </summary>
    public static void InitJson(LitJson.JsonData data)
    {
        RecipesRecords.Clear();
        var record = data["record"];
        // A null record list returns before IsInit is set.
        if (record == null)
            return;
        var list = record.ToArray();
        foreach (var item in list)
        {
            var str = item.ToString();
            var props = str.Split(':');
            var recipe_id = props[0].ToInt();

            AddRewardRecord(recipe_id);
            var record_json = props[1];
            var ids = record_json.Split('_');
            var temp = new List<int>(ids.Length);
            foreach (var id in ids)
            {
                temp.Add(id.ToInt());
            }
            AddRecipeRecord(recipe_id, temp);
        }
        IsInit = true;
    }

    /// <summary>
    /// This sets isCooked on the shared config object and files the recipe's reward unit id under
    /// its item_recipe. The set keeps each reward id once.
    /// </summary>
    static void AddRewardRecord(int recipe_id)
    {
        var recipeConfig = ConfigModel<RecipeConfig>.Get(recipe_id, true);
        recipeConfig.isCooked = true;
        if (!RewardRecords.ContainsKey(recipeConfig.item_recipe))
        {
            RewardRecords.Add(recipeConfig.item_recipe, new HashSet<int>());
        }
        var set = RewardRecords[recipeConfig.item_recipe];
        if (!set.Contains(recipeConfig.Reward.Unit.id))
        {
            set.Add(recipeConfig.Reward.Unit.id);
        }
    }

    /// <summary>
    /// Counts the distinct rewards recorded, plus one when the default recipe's reward is not yet
    /// among them. Example: recorded {A,B} with default reward C gives 3. With no record at all the
    /// result is 1.
    /// </summary>
    public static int GetRewardRecordCount(int itemRecipe)
    {
        if (RewardRecords.ContainsKey(itemRecipe))
        {
            var rewardRecorder = RewardRecords[itemRecipe];
            var defalutConfig = RecipeConfig.GetDefaulRecipe(itemRecipe);
            if (rewardRecorder.Contains(defalutConfig.Reward.Unit.id))
            {
                return rewardRecorder.Count;
            }
            else
            {
                return rewardRecorder.Count + 1;
            }
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Ids are packed in order into a Vector3Int, so (3,5,7) and (5,3,7) are different keys. Unused
    /// slots stay 0. More than three ids would make the Vector3Int indexer throw.
    /// </summary>
    public static bool IsCooked(int recipeId, List<int> item_ids)
    {
        if (RecipesRecords.ContainsKey(recipeId))
        {
            Vector3Int key = new Vector3Int();
            for (int i = 0; i < item_ids.Count; i++)
            {
                key[i] = item_ids[i];
            }
            var set = RecipesRecords[recipeId];
            if (set.Contains(key))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the same packed key as IsCooked, so lookups match only when the ids come in the same
    /// order.
    /// </summary>
    static void AddRecipeRecord(int recipe_id, List<int> item_ids)
    {
        if (!RecipesRecords.ContainsKey(recipe_id))
        {
            RecipesRecords.Add(recipe_id, new HashSet<Vector3Int>());
        }
        Vector3Int key = new Vector3Int();
        for (int i = 0; i < item_ids.Count; i++)
        {
            key[i] = item_ids[i];
        }
        var set = RecipesRecords[recipe_id];
        if (!set.Contains(key))
        {
            set.Add(key);
        }
    }

    /// <summary>
    /// The ids are joined with "_" in the same format that InitJson parses. item_ids must hold at
    /// least one entry. The local records change only inside the success callback.
    /// </summary>
    public static void CookingItem(
        int recipe_id,
        int itemRecipe,
        List<int> item_ids,
        int count = 1)
    {
        var item_ids_str = item_ids[0].ToString();
        for (int i = 1, n = item_ids.Count; i < n; i++)
        {
            item_ids_str += "_" + item_ids[i].ToString();
        }
        CookingRequest.CookingItem(itemRecipe,
            item_ids_str, count,
            () =>
            {
                AddRewardRecord(recipe_id);
                AddRecipeRecord(recipe_id, item_ids);
            });
    }
}
