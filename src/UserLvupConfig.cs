/// <summary>
/// A player level (level_id): exp to leave it, the AP cap, how many explore slots it opens, and
/// how many players one may follow.
/// </summary>
public class UserLvupConfig : ConfigModel<UserLvupConfig>
{
    public int level_id;
    public int exp;
    public int max_ap;
    public int map_explore;
    public int friend_max;

    public static int GetHighestLevel()
    {
        int highest = 0;
        foreach (int level in Datas.Keys)
        {
            if (level > highest)
            {
                highest = level;
            }
        }
        return highest;
    }
}
