using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image whose sprite is named by a SpriteInfo and loaded from its atlas through AtlasLoadMgr.
/// SpriteLoadedHandler is raised each time a sprite has been put in place.
/// </summary>
public class UIImage : Image
{
    public delegate void OnSpriteLoadedHandler();

    public event OnSpriteLoadedHandler SpriteLoadedHandler;

    [SerializeField] private SpriteInfo mSpriteInfo = new SpriteInfo();
    private SpriteInfo mOverrideSpriteInfo;

    public SpriteInfo spriteInfo
    {
        get
        {
            return mSpriteInfo;
        }
        set
        {
            mSpriteInfo = value;
            Load(value, false);
        }
    }

    /// <summary>
    /// Shown in place of spriteInfo's sprite while set; null goes back to it.
    /// </summary>
    public SpriteInfo overrideSpriteInfo
    {
        get
        {
            return mOverrideSpriteInfo;
        }
        set
        {
            mOverrideSpriteInfo = value;
            Load(value, true);
        }
    }

    private void Load(SpriteInfo info, bool isOverride)
    {
        if (info == null || string.IsNullOrEmpty(info._spriteName))
        {
            SetSprite(null, isOverride);
            return;
        }
        AtlasLoadMgr.I.LoadAtlas(info._atlasName, atlas =>
        {
            // A later assignment wins over a load still under way, and a destroyed image is left.
            if (this == null || info != (isOverride ? mOverrideSpriteInfo : mSpriteInfo))
            {
                return;
            }
            SetSprite(atlas == null ? null : atlas.GetSprite(info._spriteName), isOverride);
            if (SpriteLoadedHandler != null)
            {
                SpriteLoadedHandler();
            }
        });
    }

    private void SetSprite(Sprite value, bool isOverride)
    {
        if (isOverride)
        {
            overrideSprite = value;
        }
        else
        {
            sprite = value;
        }
    }
}
