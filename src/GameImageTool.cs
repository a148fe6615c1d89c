/// <summary>
/// The shared icons (elements, rarities, frames, stars, stats, friend relations, skill kinds…)
/// as sprites of the icon atlases under PathInfo's folders.
/// </summary>
public static class GameImageTool
{
    /// <summary>
    /// Every getter below goes through here. The path is the folder prefix joined directly to the
    /// file name, with no separator added between them.
    /// </summary>
    private static SpriteInfo Icon(string folder, string name)
    {
        return Loader.GetSpriteInfo(folder + name);
    }

    public static SpriteInfo GetElementIcon(int element)
    {
        // Element 3 looks up element_3 in the element folder.
        return Icon(PathInfo.ImageElementPath, "element_" + element);
    }

    public static void SetElementIconAsync(UIImage image, int element)
    {
        // Assigns the sprite info straight to the image.
        image.spriteInfo = GetElementIcon(element);
    }

    public static SpriteInfo GetRarityIcon(int rarity)
    {
        return Icon(PathInfo.ImageRarityPath, "rarity_" + rarity);
    }

    public static SpriteInfo GetFrameBG(int rarity)
    {
        // Rarity icons, item frames and chip frames share the rarity folder and differ by prefix:
        // rarity 4 gives frame_4 or chip_frame_4.
        return Icon(PathInfo.ImageRarityPath, "frame_" + rarity);
    }

    public static SpriteInfo GetChipFramBG(int rarity)
    {
        return Icon(PathInfo.ImageRarityPath, "chip_frame_" + rarity);
    }

    public static SpriteInfo GetDefaultItemFrameBG()
    {
        return Icon(PathInfo.ImageRarityPath, "frame_item");
    }

    public static SpriteInfo GetStarIcon(bool lit)
    {
        // lit picks the _on or _off variant; the big star follows the same pattern.
        return Icon(PathInfo.ImageOtherPath, lit ? "star_on" : "star_off");
    }

    public static SpriteInfo GetBigStarIcon(bool lit)
    {
        return Icon(PathInfo.ImageOtherPath, lit ? "star_big_on" : "star_big_off");
    }

    public static SpriteInfo GetAttackIcon()
    {
        return Icon(PathInfo.ImageOtherPath, "attack");
    }

    public static SpriteInfo GetHpIcon()
    {
        return Icon(PathInfo.ImageOtherPath, "hp");
    }

    public static SpriteInfo GetSpeedIcon()
    {
        return Icon(PathInfo.ImageOtherPath, "speed");
    }

    public static SpriteInfo GetLoveIcon(int level)
    {
        // Love and mood icons are numbered by level, for example love_2.
        return Icon(PathInfo.ImageOtherPath, "love_" + level);
    }

    public static SpriteInfo GetMoodIcon(int level)
    {
        return Icon(PathInfo.ImageOtherPath, "mood_" + level);
    }

    /// <summary>
    /// Fans (follow me).
    /// </summary>
    public static SpriteInfo GetFenSiIcon()
    {
        // The four friend relation icons sit in the shared other folder under friend_ names.
        return Icon(PathInfo.ImageOtherPath, "friend_fans");
    }

    /// <summary>
    /// Followed by me.
    /// </summary>
    public static SpriteInfo GetGuanZhuIcon()
    {
        return Icon(PathInfo.ImageOtherPath, "friend_follow");
    }

    /// <summary>
    /// Following each other.
    /// </summary>
    public static SpriteInfo GetHuXiangGuanZhuIcon()
    {
        return Icon(PathInfo.ImageOtherPath, "friend_mutual");
    }

    /// <summary>
    /// Blacklisted.
    /// </summary>
    public static SpriteInfo GetHeiMingDanIcon()
    {
        return Icon(PathInfo.ImageOtherPath, "friend_black");
    }

    public static SpriteInfo GetSkillCornerIcon(SkillConfigType type)
    {
        // The enum's numeric value names the file, so a type of value 2 loads corner_2; type icons
        // do the same with type_.
        return Icon(PathInfo.ImageSkillPath, "corner_" + (int)type);
    }

    public static SpriteInfo GetSkillTypeIcon(SkillConfigType type)
    {
        return Icon(PathInfo.ImageSkillPath, "type_" + (int)type);
    }

    public static SpriteInfo GetDefaultSkinIcon(int evo)
    {
        // The evolution stage becomes a file suffix that SkinModel chooses.
        return Icon(PathInfo.ImageSkinIconPath, "default" + SkinModel.GetSuffix(evo));
    }

    public static SpriteInfo GetRoleAwakeIcon(string name)
    {
        return Icon(PathInfo.ImageRoleFgPath, name);
    }

    public static SpriteInfo GetUnknowRoleIcon()
    {
        // The same unknown name is looked up in the head folder here and in the foreground folder
        // below.
        return Icon(PathInfo.ImageRoleHeadPath, "unknown");
    }

    public static SpriteInfo GetUnknowRoleImage()
    {
        return Icon(PathInfo.ImageRoleFgPath, "unknown");
    }

    public static SpriteInfo GetLoginBonusBG(int pic)
    {
        // The background and the title are numbered by the same pic value.
        return Icon(PathInfo.ImageActivityPath, "login_bg_" + pic);
    }

    public static SpriteInfo GetLoginBonusTitle(int pic)
    {
        return Icon(PathInfo.ImageActivityPath, "login_title_" + pic);
    }

    /// <summary>
    /// The icon of a collect event's tier.
    /// </summary>
    public static void SetCollectIcon(UIImage image, int level)
    {
        // Unlike the getters, this sets the image directly from the collect_ icon of that level.
        image.spriteInfo = Icon(PathInfo.ImageActivityPath, "collect_" + level);
    }
}
