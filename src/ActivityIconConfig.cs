/*
 * Supplies the icon for an activity row in three sizes. Each size resolves the row's resources id
 * through ResourcesConfig and loads from the activity image folder. Each returns null when that
 * row is missing. SetIcon and SetBigIcon assign the result straight onto a UIImage.
 */
using UnityEngine;

/// <summary>
/// 活动图标
/// </summary>
public class ActivityIconConfig : ConfigModel<ActivityIconConfig>
{
    public int id;
    public string system_name;
    public string name;
    public string description;
    public int resources;

    public ActivityIconConfig()
    {
       
    }

    public override void OnCheckLoadEnded()
    {

    }

    public void SetIcon(UIImage img)
    {
        img.spriteInfo = GetIcon();
    }

    public void SetBigIcon(UIImage img)
    {
        img.spriteInfo = GetBigIcon();
    }

    /// <summary>
    /// Uses the resource row's icon_big field, which is a separate column from icon.
    /// </summary>
    public SpriteInfo GetBigIcon()
    {
        ResourcesConfig sc = ResourcesConfig.Get(resources);
        if (sc == null)
        {
            return null;
        }

        string iconName = sc.icon_big;

        return Loader.GetSpriteInfo(PathInfo.ImageActivityPath + iconName);
    }

    /// <summary>
    /// Builds the name from icon plus the "_big" suffix rather than reading icon_big. For an icon
    /// named "a", this loads "a_big".
    /// </summary>
    public SpriteInfo GetIcon()
    {
        ResourcesConfig sc = ResourcesConfig.Get(resources);
        if (sc == null)
        {
            return null;
        }

        string iconName = sc.icon+"_big";

        return Loader.GetSpriteInfo(PathInfo.ImageActivityPath + iconName);
    }

    /// <summary>
    /// Uses the plain icon name with no suffix.
    /// </summary>
    public SpriteInfo GetSmallIcon()
    {
        ResourcesConfig sc = ResourcesConfig.Get(resources);
        if (sc == null)
        {
            return null;
        }
        
        string iconName = sc.icon;
        
        return Loader.GetSpriteInfo(PathInfo.ImageActivityPath + iconName);
    }
}
