using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Drawing of book (collection) entries: portraits, icons, the enemy's Spine and the building.
/// </summary>
public static class BookHelper
{
    public static void SetCharaIcon(UIImage icon, RoleConfig config)
    {
        icon.spriteInfo = config.GetCharaIcon();
    }

    public static void SetTrumpIcon(UIImage icon, TrumpConfig config)
    {
        icon.spriteInfo = config.GetIconBig();
    }

    /// <summary>
    /// Shows the enemy's Spine in the graphic's place.
    /// </summary>
    public static void UpdateSkeleton(SkeletonGraphic graphic, EnemyInfoConfig config)
    {
        config.UpdateSpine(graphic.transform);
    }

    /// <summary>
    /// Shows the building's model under parent, in place of what was there.
    /// </summary>
    public static void Create(BuildingConfig config, Transform parent)
    {
        parent.RemoveAllChildren();
        config.AddBuild(parent, ret => { });
    }

    /// <summary>
    /// The name with its first letter at bigSize and the rest at smallSize (rich text).
    /// </summary>
    public static string GetFirstNameToLarge(string name, int bigSize, int smallSize)
    {
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }
        return string.Format("<size={0}>{1}</size><size={2}>{3}</size>", bigSize, name.Substring(0, 1), smallSize, name.Substring(1));
    }

    /// <summary>
    /// One of the player's roles at random, or null without any.
    /// </summary>
    public static RoleModel SetRandomLive2DRole()
    {
        List<RoleModel> roles = UserModel<RoleModel, RoleConfig>.List();
        return roles.Count == 0 ? null : roles[Utils.Rand.Next(roles.Count)];
    }
}
