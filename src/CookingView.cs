using System.Collections.Generic;

/// <summary>
/// Cooking: each recipe (a dish from up to three ingredients) with its dish, its ingredients
/// (held) and whether it was cooked before (Cook/CookRecord). A recipe whose ingredients are all
/// in the bag is cooked once with its row's button (Cook/Cook).
/// </summary>
public class CookingView : ViewController
{
    public ListRowCell RecipeRow;

    private readonly List<ListRowCell> mRows = new List<ListRowCell>();
    private readonly List<RecipeConfig> mRecipes = new List<RecipeConfig>();

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        mRecipes.Clear();
        foreach (RecipeConfig recipe in ConfigModel<RecipeConfig>.Datas.Values)
        {
            // A type 2 row is the reward of any other mix, not a recipe of its own.
            if (recipe.type != 2)
            {
                mRecipes.Add(recipe);
            }
        }
        mRecipes.Sort((a, b) => a.id.CompareTo(b.id));
        ListRowCell.Show(RecipeRow, mRows, mRecipes.Count, OnCookClick);
        for (int i = 0; i < mRecipes.Count; i++)
        {
            RecipeConfig recipe = mRecipes[i];
            List<int> items = Ingredients(recipe);
            List<string> parts = new List<string>();
            bool enough = items.Count > 0;
            foreach (int item in items)
            {
                long have = ItemModel.GetCount(item);
                ItemConfig config = ConfigModel<ItemConfig>.Get(item, true);
                parts.Add((config != null ? config.item_name : item.ToString()) + " " + have);
                enough &= have > 0;
            }
            CRUnit dish = recipe.Reward.Unit;
            string title = (CookModel.IsCooked(recipe.id, items) ? "* " : string.Empty) + dish.GetName() + " x" + dish.num;
            mRows[i].Set(title, string.Join(", ", parts.ToArray()), enough);
        }
    }

    private static List<int> Ingredients(RecipeConfig recipe)
    {
        List<int> items = new List<int>();
        foreach (int item in new[] { recipe.item_id1, recipe.item_id2, recipe.item_id3 })
        {
            if (item > 0)
            {
                items.Add(item);
            }
        }
        return items;
    }

    private void OnCookClick(int index)
    {
        RecipeConfig recipe = mRecipes[index];
        CookModel.CookingItem(recipe.id, recipe.item_recipe, Ingredients(recipe));
    }

    void __Cook_Cook()
    {
        RefreshUI();
    }

    void __Cook_CookRecord()
    {
        RefreshUI();
    }
}
