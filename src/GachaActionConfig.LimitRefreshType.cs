public partial class GachaActionConfig
{
    /// <summary>
    /// How the draw limit (max_action_num) comes back: num_refresh_type; DAY resets it daily.
    /// </summary>
    public enum LimitRefreshType
    {
        NONE = 0,
        DAY = 1,
    }
}
