/*
 * Finds a role's talk line by packing the role, star, type and offset into one numeric row id.
 */
using UnityEngine;

public class RoleOffsetTalkConfig : ConfigModel<RoleOffsetTalkConfig>
{
    public int id;
    public int star;
    public int type;
    public int type_offset;
    public int role_id;
    public string role_name;
    public string talk;

    public static RoleOffsetTalkConfig GetConfig(int roleid, int star, int type, int typeoffset)
    {
        // Star, type and typeoffset each take one decimal digit, so they must stay within 0–9 to
        // keep ids distinct; roleid 12, star 1, type 2 and typeoffset 3 give 120000 + 1000 + 200 +
        // 30 + 1 = 121231.
        var id = roleid * 10000 + star * 1000 + type * 100 + typeoffset * 10 + 1;

        return Get(id);
    }
}
