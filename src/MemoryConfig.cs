/*
 * Holds one memory card row and, as rows finish loading, builds static indexes shared by all rows.
 * One groups rows by main_id; the other lists, for each wearer role, the main_ids it can use, with
 * key 0 for memories any role can wear. OnCheckLoadEnded also turns Position into Pos with the x
 * axis mirrored. Reset clears the indexes and must run before a reload, or group lists would
 * receive duplicate rows. The remaining getters pick sprites by resource or rarity, each falling
 * back to a fixed default.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class MemoryConfig : ConfigModel<MemoryConfig>
{
    public int memory_id;
    public int main_id;
    public int gallery_id;
    public string name;
    public int role_id;
    public string role_remark;
    public int type;
    public List<int> WearRoleIds;
    public int rarity;
    public int element;
    public string description;
    public List<int> SubSkillIds;
    public int unlock_type;
    public Cost Cost;
    public int resource_id;
    public int next_id;

    public List<int> Position;

    public string call_memory;
    public string origin;

    public Vector3 Pos;

    private static List<MemoryConfig> m_MemoriesHave = new List<MemoryConfig>();
    /// <summary>
    /// Maps main_id to every row sharing it, in load order; item[0] is the first row loaded for
    /// that group.
    /// </summary>
    private static Dictionary<int, List<MemoryConfig>> MemoryGroups = new Dictionary<int, List<MemoryConfig>>();
    /// <summary>
    /// Maps a role id to the distinct main_ids it can wear; key 0 holds memories with no
    /// WearRoleIds restriction.
    /// </summary>
    private static Dictionary<int, List<int>> RoleMemories = new Dictionary<int, List<int>>();

    public static void Reset()
    {
        m_MemoriesHave.Clear();
        MemoryGroups.Clear();
        RoleMemories.Clear();
    }

    public static int GetMemoryGroupsCount
    {
        get
        {
            // Counts groups whose first loaded row has gallery_id above zero; other rows in a
            // group are not checked. Every stored list gets at least one row when created, so
            // item[0] exists.
            int count = 0;
            foreach (var item in MemoryGroups.Values)
            {
                if (item[0].gallery_id > 0)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public static List<MemoryConfig> GetMemoryGroup(int group_id)
    {
        if (MemoryGroups.ContainsKey(group_id))
        {
            return MemoryGroups[group_id];
        }
        // Null, not an empty list, for an unknown group.
        return null;
    }

    public static List<int> GetRoleMemories(int roleid)
    {
        // Builds a new list on each call: unrestricted memories from key 0 first, then the role's
        // own. Example: key 0 holding [5] and role 7 holding [9] gives [5, 9]. A main_id present
        // under both keys appears twice.
        List<int> roleIds = new List<int>();
        if (RoleMemories.ContainsKey(0))
        {
            AddList(roleIds, RoleMemories[0]);
        }
        if (RoleMemories.ContainsKey(roleid))
        {
            AddList(roleIds, RoleMemories[roleid]);
        }
        return roleIds;
    }

    /// <summary>
    /// Appends secondList's items to firstList in order; a null or empty secondList adds nothing.
    /// </summary>
    private static void AddList(List<int> firstList, List<int> secondList)
    {
        if (firstList == null)
        {
            firstList = new List<int>();
        }
        if (secondList == null || secondList.Count < 1)
        {
            return;
        }
        for (int i = 0, length = secondList.Count; i < length; i++)
        {
            firstList.Add(secondList[i]);
        }
    }
 
    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        // Pos is rebuilt from scratch and missing entries stay zero, so [3] gives (-3, 0, 0) and
        // [3, 4, 5] gives (-3, 4, 5).
        Pos = Vector3.zero;
        if (Position != null && Position.Count > 0)
        {
            for (int i = 0, length = Position.Count; i < length; i++)
            {
                if (i == 0)
                {
                    // x is negated when copied; y and z are copied unchanged, and entries past the
                    // third are ignored.
                    Pos.x = -Position[i];
                }
                if (i == 1)
                {
                    Pos.y = Position[i];
                }
                if (i == 2)
                {
                    Pos.z = Position[i];
                }
            }
        }
        if (!MemoryGroups.ContainsKey(main_id))
        {
            // Capacity 3 is only an initial size; the list grows if more rows share main_id.
            MemoryGroups.Add(main_id, new List<MemoryConfig>(3));
        }
        MemoryGroups[main_id].Add(this);

        // A memory with no wearer list can be worn by any role, so it is filed under key 0.
        if (WearRoleIds == null || WearRoleIds.Count < 1)
        {
            if (!RoleMemories.ContainsKey(0))
            {
                RoleMemories.Add(0, new List<int>());
            }
            if (!RoleMemories[0].Contains(this.main_id))
            {
                RoleMemories[0].Add(this.main_id);
            }
        }
        else
        {
            foreach (var item in WearRoleIds)
            {
                if (!RoleMemories.ContainsKey(item))
                {
                    RoleMemories.Add(item, new List<int>());
                }
                // The Contains check keeps each main_id once per role, even when several rows of a
                // group name the same role.
                if (!RoleMemories[item].Contains(this.main_id))
                {
                    RoleMemories[item].Add(this.main_id);
                }
            }
        }
    }

    public SpriteInfo GetRarityIcon()
    {
        return GameImageTool.GetRarityIcon(rarity);    
    }

    public SpriteInfo GetIcon()
    {
        var resConfig = ResourcesConfig.Get(resource_id);
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageMemoryIconPath + resConfig.icon);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageMemoryIconPath + "memory_0");
        }
        return info;
    }

    public SpriteInfo GetMemoryStar(int star = 0)
    {
        // Picks the star sprite by number, e.g. star 3 loads memory_star_3. The default argument
        // asks for memory_star_0, and any missing star falls back to memory_star_1.
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageOtherPath + "memory_star_" + star);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageOtherPath + "memory_star_1");
        }
        return info;
    }

    public SpriteInfo GetMemoryFrame()
    {
        // Picks the frame by rarity, falling back to the rarity 2 frame.
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageRarityPath + "memory_frame_" + this.rarity);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageRarityPath + "memory_frame_2");
        }
        return info;
    }

    public SpriteInfo GetFGIcon()
    {
        var resConfig = ResourcesConfig.Get(resource_id);
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageCGPath + resConfig.fg);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageCGPath + "cg_test");
        }
        return info;
    }

    public SpriteInfo GetMemoryFGFrame()
    {
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageRarityPath + "memory_full_frame_" + this.rarity);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageRarityPath + "memory_full_frame_2");
        }
        return info;
    }

    public SpriteInfo GetMemoryIconBack()
    {
        SpriteInfo info = Loader.GetSpriteInfo(PathInfo.ImageRarityPath + "beimian_" + this.rarity);
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageRarityPath + "beimian_1");
        }
        return info;
    }
}
