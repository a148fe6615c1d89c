using LitJson;

/// <summary>
/// An item the player holds, keyed by its item id; entry {item_id, num}.
/// </summary>
public class ItemModel : UserModel<ItemModel, ItemConfig>
{
    public int num;

    /// <summary>
    /// How many of the item the player holds; 0 when none.
    /// </summary>
    public static int GetCount(int itemId)
    {
        ItemModel model = Get(itemId);
        return model == null ? 0 : model.num;
    }

    public override void updateExtra(JsonData json)
    {
        base.updateExtra(json);
        UpdateValue(ref num, JsonField.Get(json, "num"));
    }

    public void OpenInfoView()
    {
        Config.OpenInfoView();
    }
}
