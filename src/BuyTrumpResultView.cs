/// <summary>
/// Shows what a trump purchase yields for an already owned role. Both SetModel overloads look up
/// the trump and its role, take the role's Decompose unit through CopyUnit, and scale its num by
/// count. The two click handlers open info for the trump and for that item.
/// </summary>
public class BuyTrumpResultView : ViewController
{
    public TrumpIconNew trumpIcon;
    public ItemIconNew itemIcon;
    private TrumpConfig trumpConfig;
    private CRUnit itemUnit;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.DialogView;
        }
    }
    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    public void SetModel(StoreModel model, int count)
    {
        trumpConfig = ConfigModel<TrumpConfig>.Get(model.Config.Reward.Unit.id, true);
        // rm.Config is read without a null check, so the role must already be owned when this
        // runs.
        RoleModel rm = UserModel<RoleModel, RoleConfig>.Get(trumpConfig.role_id);
        trumpIcon.SetNormalFrame(trumpConfig);
        itemUnit = CRUnit.CopyUnit(rm.Config.Decompose.Unit);
        // The count multiplies the unit returned by CopyUnit, so a Decompose num of 10 and a count
        // of 2 show 20.
        itemUnit.num *= count;
        itemIcon.SetCrUnit(itemUnit);
    }

    public void SetModel(ShopItemModel model, int count)
    {
        trumpConfig = ConfigModel<TrumpConfig>.Get(model.reward.Unit.id, true);
        RoleModel rm = UserModel<RoleModel, RoleConfig>.Get(trumpConfig.role_id);
        trumpIcon.SetNormalFrame(trumpConfig);
        itemUnit = CRUnit.CopyUnit(rm.Config.Decompose.Unit);
        itemUnit.num *= count;
        itemIcon.SetCrUnit(itemUnit);
    }

    private void OnClickTrumpIconNew(TrumpIconNew cell)
    {
        CommonInfoViewHelper.OpenTrumpInfoView(trumpConfig);
    }

    /// <summary>
    /// Opens info for the scaled unit, so the shown amount matches the icon.
    /// </summary>
    private void OnClickItemIconNew(ItemIconNew cell)
    {
        CommonInfoViewHelper.OpenPropInfoView(itemUnit);
    }
}
