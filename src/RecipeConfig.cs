/*
 * Holds one cooking recipe row and, on load, indexes rows by item_recipe. The indexes hold all
 * rows, the type 0 row as the default, the type 2 row's reward as a shared reward, and the
 * distinct reward ids of every other row. GetRewardCount uses these to count how many distinct
 * rewards a recipe can yield. Reset must clear the indexes before a reload.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipeConfig : ConfigModel<RecipeConfig>
{
    public int id;
    public int item_recipe;
    public int type;
    public int item_id1;
    public int item_id2;
    public int item_id3;
    public Reward Reward;

    #region 做菜模块
    // 食谱是否已做
    public bool isCooked;
    #endregion 做菜模块

    #region 菜谱
    static Dictionary<int, int> PublicReward = new Dictionary<int, int>();
    static Dictionary<int, HashSet<int>> RecipeRewards = new Dictionary<int, HashSet<int>>();
    static Dictionary<int, List<RecipeConfig>> Recipes = new Dictionary<int, List<RecipeConfig>>();
    /// <summary>
    /// The last type 0 row loaded for each item_recipe wins.
    /// </summary>
    static Dictionary<int, RecipeConfig> DefaulfRecipes = new Dictionary<int, RecipeConfig>();

    public static void Reset()
    {
        PublicReward.Clear();
        RecipeRewards.Clear();
        Recipes.Clear();
        DefaulfRecipes.Clear();
    }

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        if (!Recipes.ContainsKey(item_recipe))
        {
            Recipes.Add(item_recipe, new List<RecipeConfig>());
        }
        // Every row, of any type, goes into the per-recipe list in load order.
        Recipes[item_recipe].Add(this);
        if (type == 0)
        {
            DefaulfRecipes[item_recipe] = this;
        }

        if (type == 2)
        {
            // Type 2 rows stay out of RecipeRewards; their reward id is stored alone, and a later
            // type 2 row overwrites it.
            PublicReward[item_recipe] = Reward.Unit.id;
        }
        else
        {
            if (!RecipeRewards.ContainsKey(item_recipe))
            {
                RecipeRewards.Add(item_recipe, new HashSet<int>());
            }

            HashSet<int> hashSet = RecipeRewards[item_recipe];
            // The HashSet keeps each reward id once per recipe.
            if (!hashSet.Contains(Reward.Unit.id))
            {
                hashSet.Add(Reward.Unit.id);
            }
        }
    }

    public static List<RecipeConfig> GetRecipes(int itemRecipe)
    {
        if (Recipes.ContainsKey(itemRecipe))
        {
            return Recipes[itemRecipe];
        }
        return null;
    }

    public static RecipeConfig GetDefaulRecipe(int itemRecipe)
    {
        if (DefaulfRecipes.ContainsKey(itemRecipe))
        {
            return DefaulfRecipes[itemRecipe];
        }
        return null;
    }

    /// <summary>
    /// Counts distinct item_id2 and item_id3 values across the recipe's rows, skipping type 2, and
    /// multiplies them into a combination count. Returns 0 when the recipe has no non-type-2 row
    /// indexed.
    /// </summary>
    public static int GetRewardCount(int itemRecipe)
    {
        if (RecipeRewards.ContainsKey(itemRecipe))
        {
            var recipe = Recipes[itemRecipe];
            HashSet<int> item2Ids = new HashSet<int>();
            HashSet<int> item3Ids = new HashSet<int>();
            foreach (var cof in recipe)
            {
                if (cof.type == 2)
                {
                    continue;
                }
                if (!item2Ids.Contains(cof.item_id2))
                {
                    item2Ids.Add(cof.item_id2);
                }
                if (!item3Ids.Contains(cof.item_id3))
                {
                    item3Ids.Add(cof.item_id3);
                }
            }
            int count = item2Ids.Count * item3Ids.Count;
            HashSet<int> rewardIds = RecipeRewards[itemRecipe];
            // Example: 2 distinct item_id2 and 3 distinct item_id3 give 6. With 5 rows in the
            // recipe, 6 > 4, so the shared type 2 reward is added unless it is already among the
            // rewards, turning 4 distinct rewards into 5.
            if (count > recipe.Count - 1)
            {
                int reward = PublicReward[itemRecipe];
                if (rewardIds.Contains(reward))
                {
                    return rewardIds.Count;
                }
                return rewardIds.Count + 1;
            }
            return rewardIds.Count;
        }
        return 0;
    }
    #endregion
}
