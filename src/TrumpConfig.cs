using System.Collections.Generic;

/// <summary>
/// A trump (summoned card): its stats, skill and sub skills, and what breaking it down gives.
/// </summary>
public class TrumpConfig : ConfigModel<TrumpConfig>
{
    private static readonly TrumpBupConfig NoBup = new TrumpBupConfig();

    public int trump_id;
    public string trump_name;
    public int rarity;
    public int element;
    public int role_id;
    public int gallery_id;
    public int hp;
    public int attack;
    public int speed;
    public int skill_id;
    public List<int> SubSkillId = new List<int>();
    public string description;
    public int resource_id;
    public Reward Decompose = new Reward();

    /// <summary>
    /// The trump_bup row of this rarity and level; a level the table lacks adds nothing.
    /// </summary>
    public TrumpBupConfig GetBup(int level)
    {
        foreach (TrumpBupConfig bup in ConfigModel<TrumpBupConfig>.Datas.Values)
        {
            if (bup.rarity == rarity && bup.level == level)
            {
                return bup;
            }
        }
        return NoBup;
    }

    public SpriteInfo GetIcon()
    {
        return GetSprite(false);
    }

    public SpriteInfo GetIconBig()
    {
        return GetSprite(true);
    }

    private SpriteInfo GetSprite(bool big)
    {
        ResourcesConfig res = ResourcesConfig.Get(resource_id, true);
        SpriteInfo info = res == null ? null : Loader.GetSpriteInfo(PathInfo.ImageItemPath + (big ? res.icon_big : res.icon));
        if (info == null)
        {
            info = Loader.GetSpriteInfo(PathInfo.ImageItemPath + "item_0");
        }
        return info;
    }

    public SpriteInfo GetRarityIcon()
    {
        return GameImageTool.GetRarityIcon(rarity);
    }

    public SpriteInfo GetElementIcon()
    {
        return GameImageTool.GetElementIcon(element);
    }
}
