using UnityEngine;

/// <summary>
/// Where the game's files are: the writable document folder (downloads, saved versions), the
/// streaming assets, the game's own folder, and the sprite folders of the atlases (sprite path =
/// atlas folder + sprite name).
/// </summary>
public static class PathInfo
{
    public static string DocumentPath
    {
        get { return Application.persistentDataPath + "/"; }
    }

    public static string StreamingPath
    {
        get { return Application.streamingAssetsPath + "/"; }
    }

    public static string RootPath
    {
        get { return System.AppContext.BaseDirectory; }
    }

    public const string GameCharacterFile = "Config/character_position.json";

    public const string ImageActivityPath = "Icon/Activity/";
    public const string ImageAutoExploreBgPath = "Icon/AutoExploreBg/";
    public const string ImageBattleBgPath = "Icon/BattleBg/";
    public const string ImageBookPath = "Icon/Book/";
    public const string ImageBossPath = "Icon/Boss/";
    public const string ImageBuffPath = "Icon/Buff/";
    public const string ImageBuildingIconPath = "Icon/Building/";
    public const string ImageCGPath = "Icon/CG/";
    public const string ImageElementPath = "Icon/Element/";
    public const string ImageItemPath = "Icon/Item/";
    public const string ImageLotteryPath = "Icon/Lottery/";
    public const string ImageMapBgPath = "Icon/MapBg/";
    public const string ImageMapIconPath = "Icon/MapIcon/";
    public const string ImageMemoryIconPath = "Icon/Memory/";
    public const string ImageOtherPath = "Icon/Other/";
    public const string ImageRarityPath = "Icon/Rarity/";
    public const string ImageRoleFgPath = "Icon/RoleFg/";
    public const string ImageRoleHeadPath = "Icon/RoleHead/";
    public const string ImageSkillPath = "Icon/Skill/";
    public const string ImageSkinIconPath = "Icon/Skin/";
}
