/// <summary>
/// Fixed interface texts.
/// </summary>
public static class R
{
    public static class role
    {
        public const string common = "全部角色";
    }

    public static class item
    {
        public const string recharge_go_check = "前往查看";
    }
}
