/*
 * Resolves a skin's images and Live2D model through the ResourcesConfig row found by resource_id.
 * Most image getters append SkinModel.GetSuffix for the evolution stage to a base path. When the
 * sprite is missing they fall back to a GameImageTool default. SetIcon instead loads
 * asynchronously and supplies its own fallback path.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinConfig : ConfigModel<SkinConfig>
{
    public int skin_id;
    public string name;
    public List<int> EvoType;
    public int resource_id;
    public int role_id;
    public int story_id;

    public void SetIcon(UIImage img, int evo, bool nativeSize)
    {
        // resource_id must resolve, because res is dereferenced without a null check.
        ResourcesConfig res = ConfigModel<ResourcesConfig>.Get(resource_id);
        SpriteInfo spriteInfo = null;
        var path = PathInfo.ImageRoleHeadPath + res.icon;
        // The evolution suffix is appended only when non-empty, so an evo value with no suffix
        // uses the base head icon name.
        string suffix = SkinModel.GetSuffix(evo);
        if (!string.IsNullOrEmpty(suffix))
        {
                path += suffix;
        }

        //判断是否存在该资图片，不存在加载默认
        Loader.SetSpriteAsync(img, path, PathInfo.ImageOtherPath + "icon_touxiangbiandui", nativeSize);
    }

    /// <summary>
    /// Uses the same path logic as SetIcon but loads synchronously; a missing sprite gives the
    /// unknown-role icon, not the fallback head image.
    /// </summary>
    public SpriteInfo GetIcon(int evo)
    {
        ResourcesConfig res = ConfigModel<ResourcesConfig>.Get(resource_id);
        SpriteInfo spriteInfo = null;
        var path = PathInfo.ImageRoleHeadPath + res.icon;
        string suffix = SkinModel.GetSuffix(evo);
        if (!string.IsNullOrEmpty(suffix))
        {
                path += suffix;
        }

        spriteInfo = Loader.GetSpriteInfo(path);
        if (spriteInfo == null)
        {
                spriteInfo = GameImageTool.GetUnknowRoleIcon();
        }
        return spriteInfo;
    }

    public SpriteInfo GetQIcon()
    {
            ResourcesConfig res = ConfigModel<ResourcesConfig>.Get(resource_id);
            SpriteInfo spriteInfo = null;
            // Inserts "q" at character index 4 of the icon name, so "abcdefg" becomes "abcdqefg";
            // a name shorter than four characters makes Insert throw. No evolution suffix is
            // applied here.
            var path = PathInfo.ImageRoleHeadPath + res.icon.Insert(4, "q");//增加q
            spriteInfo = Loader.GetSpriteInfo(path);
            if (spriteInfo == null)
            {
                    spriteInfo = GameImageTool.GetUnknowRoleIcon();
            }
        return spriteInfo;
    }

    public SpriteInfo GetImage(int evo)
    {
        ResourcesConfig res = ConfigModel<ResourcesConfig>.Get(resource_id);
        SpriteInfo spriteInfo = null;
        // Full-figure image built from the fg field, using the same suffix rule and an
        // unknown-role image as fallback.
        var path = PathInfo.ImageRoleFgPath+ res.fg;
        string suffix = SkinModel.GetSuffix(evo);
        if (!string.IsNullOrEmpty(suffix))
        {
                path += suffix;
        }

        spriteInfo = Loader.GetSpriteInfo(path);
        if (spriteInfo == null)
        {
                spriteInfo = GameImageTool.GetUnknowRoleImage();
        }
        return spriteInfo;
    }

    public void UpdateLive2D(AVG.Live2DRole role, int evo, Callback_Prefab cb = null)
    {
        ResourcesConfig resourcesConfig = ConfigModel<ResourcesConfig>.Get(resource_id);
        // The Live2D update is delegated to the resource row, together with evo and the callback.
        resourcesConfig.UpdateLive2D(role, evo, cb);
    }


    public SpriteInfo GetSkinIcon(int evo = 0)
    {
        string path = PathInfo.ImageSkinIconPath;
        // Skin icons are named by the numeric resource_id: resource_id 42 with an empty suffix
        // gives ImageSkinIconPath + "42".
        path += resource_id;
        string suffix = SkinModel.GetSuffix(evo);
        if (!string.IsNullOrEmpty(suffix))
        {
                path += suffix;
        }
        SpriteInfo si = Loader.GetSpriteInfo(path);
        if (si == null)
        {
                // The fallback also depends on evo, so the default icon follows the evolution
                // stage.
                si = GameImageTool.GetDefaultSkinIcon(evo);
        }

        return si;
    }
}
