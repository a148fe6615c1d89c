/// <summary>
/// One entry keyed to StoreConfig, with a flag, a cost and a reward.
/// </summary>
public class BusinessModel : UserModel<BusinessModel, StoreConfig>
{
    public int flag;
    public Cost cost = new Cost();
    public Reward reward = new Reward();
}
