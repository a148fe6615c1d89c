/*
 * Puts a sprite on this object's renderer once its atlas arrives from AtlasLoadMgr. Only the most
 * recent SpriteInfo assignment takes effect.
 */
using UnityEngine;

/// <summary>
/// Puts the sprite named by a SpriteInfo on the SpriteRenderer of its object, adding one if missing.
/// </summary>
public class UISpriteRenderer : MonoBehaviour
{
    public delegate void OnSpriteLoadedHandler(object result);

    private SpriteRenderer mSpriteRdr;
    private SpriteInfo mSpriteInfo;

    public SpriteRenderer _spriteRdr
    {
        get
        {
            // The renderer is cached after the first lookup. A destroyed renderer compares equal
            // to null in Unity, so it is looked up or added again.
            if (mSpriteRdr == null)
            {
                mSpriteRdr = GetComponent<SpriteRenderer>();
                if (mSpriteRdr == null)
                {
                    mSpriteRdr = gameObject.AddComponent<SpriteRenderer>();
                }
            }
            return mSpriteRdr;
        }
    }

    public Color color
    {
        get
        {
            return _spriteRdr.color;
        }
        set
        {
            _spriteRdr.color = value;
        }
    }

    public SpriteInfo spriteInfo
    {
        get
        {
            return mSpriteInfo;
        }
        set
        {
            mSpriteInfo = value;
            // A null or nameless info clears the sprite at once, without loading any atlas.
            if (value == null || string.IsNullOrEmpty(value._spriteName))
            {
                _spriteRdr.sprite = null;
                return;
            }
            AtlasLoadMgr.I.LoadAtlas(value._atlasName, atlas =>
            {
                // The result is dropped if spriteInfo was reassigned during the load or the
                // component was destroyed. A missing atlas clears the sprite.
                if (this != null && mSpriteInfo == value)
                {
                    _spriteRdr.sprite = atlas == null ? null : atlas.GetSprite(value._spriteName);
                }
            });
        }
    }
}
