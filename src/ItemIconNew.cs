using UnityEngine;

/// <summary>
/// Item or resource icon: picture, rarity frame, name, an optional count and an optional extra
/// line (e.g. what unlocks it).
/// </summary>
public class ItemIconNew : TableViewCell
{
    public UIImage Icon;
    public UIImage Frame;
    public UIText NameText;
    public UIText CountText;
    public UIText ExtraText;

    public void SetCrUnit(CRUnit unit)
    {
        SetUnit(unit);
        SetCount(unit.num);
    }

    /// <summary>
    /// Map events show what they give or take without an amount.
    /// </summary>
    public void SetMapEventCrUnit(CRUnit unit)
    {
        SetUnit(unit);
        HideCount();
    }

    public void SetReward(RewardModel reward)
    {
        Icon.spriteInfo = reward.GetIcon();
        NameText.text = reward.GetName();
        SetExtraDes(string.Empty);
        SetCount(reward.num);
    }

    /// <summary>
    /// With showCount the count held is shown.
    /// </summary>
    public void SetConfig(ItemConfig config, bool showCount, CRUnit.Type type)
    {
        SetItem(config);
        if (showCount)
        {
            SetCount(ItemModel.GetCount(config.item_id));
        }
        else
        {
            HideCount();
        }
    }

    public void SetNormalModel(ItemModel model)
    {
        SetItem(model.Config);
        SetCount(model.num);
    }

    /// <summary>
    /// A count of 0 hides the count.
    /// </summary>
    public void SetModelCount(ItemConfig config, int num)
    {
        SetItem(config);
        if (num > 0)
        {
            SetCount(num);
        }
        else
        {
            HideCount();
        }
    }

    /// <summary>
    /// Shows the count held against the count needed, e.g. "3/5".
    /// </summary>
    public void SetModelCostNum(ItemConfig config, long need)
    {
        SetItem(config);
        CountText.SetActiveEx(true);
        CountText.text = ItemModel.GetCount(config.item_id) + "/" + need;
    }

    /// <summary>
    /// A resource of the given type (an item when config is given); a num of 0 hides the count.
    /// </summary>
    public void SetModelRes(ItemConfig config, CRUnit.Type type, int num)
    {
        SetUnit(new CRUnit { type = type, id = config == null ? 0 : config.item_id, num = num });
        if (num > 0)
        {
            SetCount(num);
        }
        else
        {
            HideCount();
        }
    }

    public void SetCount(long num)
    {
        CountText.SetActiveEx(true);
        CountText.text = num.ToString();
    }

    public void HideCount()
    {
        CountText.SetActiveEx(false);
    }

    public void SetExtraDes(string text)
    {
        ExtraText.SetActiveEx(!string.IsNullOrEmpty(text));
        ExtraText.text = text;
    }

    private void SetUnit(CRUnit unit)
    {
        Icon.spriteInfo = unit.GetIcon();
        Frame.spriteInfo = unit.GetFrameBG();
        NameText.text = unit.GetName();
        SetExtraDes(string.Empty);
    }

    private void SetItem(ItemConfig config)
    {
        Icon.spriteInfo = config.GetIcon();
        Frame.spriteInfo = config.GetFrameBG();
        NameText.text = config.item_name;
        SetExtraDes(string.Empty);
    }
}
