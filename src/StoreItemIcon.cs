/// <summary>
/// Shop goods cell: what is sold, how many, what it costs and what stock is left; or a recharge
/// pack with its picture and price.
/// </summary>
public class StoreItemIcon : TableViewCell
{
    public UIImage Icon;
    public UIText NameText;
    public UIText CountText;
    public UIImage CostIcon;
    public UIText CostText;
    public UIText RestText;

    /// <summary>
    /// Shows a goods; the cell is named after it (Goods101...).
    /// </summary>
    public void SetModel(StoreModel model)
    {
        name = "Goods" + model.id;
        CRUnit reward = model.Config.Reward.Unit;
        CRUnit cost = model.Config.Cost.Unit;
        Icon.spriteInfo = reward.GetIcon();
        NameText.text = reward.GetName();
        CountText.text = "x" + reward.num;
        CostIcon.SetActiveEx(true);
        CostIcon.spriteInfo = cost.GetSmallIcon();
        CostText.text = cost.num.ToString();
        RestText.SetText(model.RestTip);
    }

    /// <summary>
    /// Shows a recharge pack; the cell is named after it (Product1...).
    /// </summary>
    public void SetRechargeInfo(RechargeCommodityDataVo data)
    {
        name = "Product" + data.recharge_id;
        Icon.spriteInfo = new SpriteInfo { _atlasName = "Recharge", _spriteName = data.recharge_pic };
        NameText.text = data.recharge_name;
        CountText.text = string.Empty;
        CostIcon.SetActiveEx(false);
        CostText.text = string.Format("￥ {0:N}", data.Price);
        RestText.SetText(data.IsLimitProduct ? data.CanBuyCount.ToString() : string.Empty);
    }
}
