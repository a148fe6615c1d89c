/*
 * Lets the player give a role one of their gifts or food items. SetModel stores the role, clears
 * the old result and refreshes. RefreshUI rebuilds mItems and makes one button per entry, so a
 * button's index is also its index in mItems. A click sends RoleRequest.TakeItem for that item.
 * When the reply comes back, __Role_TakeItem shows the result and refreshes the list.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Gives a role a gift or food (Role/TakeItem): one button per such item held (Item0, Item1...);
/// a gift (item_type 2) raises love, food raises mood. ResultText shows the value before and after.
/// </summary>
public class RoleFeedView : ViewController
{
    public const int GiftType = 2;

    public UIText RoleName;
    public UIText LoveText;
    public UIText MoodText;
    public UIText ResultText;
    public Button ItemTemplate;

    private RoleModel _model;
    private List<ItemModel> mItems = new List<ItemModel>();
    private readonly List<Button> mButtons = new List<Button>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public void SetModel(RoleModel model)
    {
        _model = model;
        ResultText.text = string.Empty;
        RefreshUI();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (_model == null)
        {
            return;
        }
        RoleName.text = _model.GetNickName();
        LoveText.text = _model.love + "/" + _model.max_love;
        MoodText.text = _model.mood.ToString();
        // An item is listed only if the player holds at least one and it has a config row. Its
        // item_type must be GiftType (2) or Food.
        mItems = ItemModel.ListWith(item => item.num > 0 && item.Config != null
            && (item.Config.item_type == GiftType || item.Config.item_type == (int)ItemModelType.Food));
        // Sorting ascending by config_id keeps the button order the same on every refresh; for
        // example, ids 305 and 120 list 120 first.
        mItems.Sort((a, b) => a.config_id - b.config_id);
        TemplateButtons.Show(ItemTemplate, mButtons, "Item", mItems.Count, OnItemClick,
            i => mItems[i].Config.item_name + " " + mItems[i].num);
    }

    private void OnItemClick(int index)
    {
        // An index past the end of mItems sends nothing.
        if (index < mItems.Count)
        {
            RoleRequest.TakeItem(_model, mItems[index]);
        }
    }

    private void __Role_TakeItem()
    {
        // Elements 2 and 3 of TakeItemTips are shown as the values before and after; the refresh
        // then updates the item counts.
        ResultText.text = RoleRequest.TakeItemTips[2] + "/" + RoleRequest.TakeItemTips[3];
        RefreshUI();
    }
}
