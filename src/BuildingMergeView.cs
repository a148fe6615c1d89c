using System.Collections.Generic;

/// <summary>
/// What a building combines, of one kind: each recipe's product and what it takes (held/needed).
/// A recipe the building's level allows and the bag can pay is combined once with its row's
/// button (Combine/Combine).
/// </summary>
public class BuildingMergeView : ViewController
{
    public UIText BuildingName;
    public ListRowCell RecipeRow;

    private readonly List<ListRowCell> mRows = new List<ListRowCell>();
    private readonly List<CombineConfig> mRecipes = new List<CombineConfig>();
    private BuildingModel mBuilding;
    private MergeType mType;

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    /// <summary>
    /// building is null while the player has none of it: nothing can be combined.
    /// </summary>
    public void SetMerge(BuildingModel building, MergeType type)
    {
        mBuilding = building;
        mType = type;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        mRecipes.Clear();
        List<CombineConfig> recipes = mBuilding == null ? null : CombineConfig.GetMerges(mBuilding.config_id);
        if (recipes != null)
        {
            mRecipes.AddRange(recipes.FindAll(c => c.type == (int)mType));
        }
        BuildingName.text = mBuilding == null ? string.Empty : mBuilding.Config.build_name + " Lv." + mBuilding.level;
        ListRowCell.Show(RecipeRow, mRows, mRecipes.Count, OnMergeClick);
        for (int i = 0; i < mRecipes.Count; i++)
        {
            CombineConfig recipe = mRecipes[i];
            List<string> costs = new List<string>();
            foreach (Cost cost in new[] { recipe.ItemCost, recipe.ExtraCost })
            {
                for (int j = 0; cost != null && j < cost.Count; j++)
                {
                    costs.Add(cost[j].GetName() + " " + cost[j].GetMax() + "/" + cost[j].num);
                }
            }
            CRUnit product = recipe.Reward == null ? null : recipe.Reward.Unit;
            string name = product == null ? recipe.id.ToString() : product.GetName() + " x" + product.num;
            mRows[i].Set(name, string.Join(", ", costs.ToArray()), CanMerge(recipe));
        }
    }

    private bool CanMerge(CombineConfig recipe)
    {
        return mBuilding.level >= recipe.build_lv && (recipe.ItemCost == null || recipe.ItemCost.HaveEnough(1))
            && (recipe.ExtraCost == null || recipe.ExtraCost.HaveEnough(1));
    }

    private void OnMergeClick(int index)
    {
        CombineRequest.Merge(mRecipes[index].id, 1, RefreshUI);
    }
}
