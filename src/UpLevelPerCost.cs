/// <summary>
/// The cost of one building level step, as a building's level table holds it (a Cost).
/// </summary>
public class UpLevelPerCost
{
    private readonly Cost cost;

    public UpLevelPerCost(Cost cost)
    {
        this.cost = cost;
    }

    public static implicit operator UpLevelPerCost(Cost cost)
    {
        return new UpLevelPerCost(cost);
    }

    /// <summary>
    /// Nothing to pay is always enough.
    /// </summary>
    public bool HaveEnough(int times)
    {
        return cost == null || cost.HaveEnough(times);
    }
}
