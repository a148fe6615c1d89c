using System.Collections.Generic;

/// <summary>
/// Sprite atlases by name, each made once. A sprite path is "&lt;atlas folder&gt;/&lt;sprite&gt;".
/// </summary>
public class AtlasLoadMgr
{
    public delegate void DAtlas(UIAtlas atlas);

    public static readonly AtlasLoadMgr I = new AtlasLoadMgr();

    private readonly Dictionary<string, UIAtlas> mAtlases = new Dictionary<string, UIAtlas>();

    /// <summary>
    /// Hands the atlas to the callback (at once; the callback may be null to only load it).
    /// </summary>
    public void LoadAtlas(string atlasName, DAtlas callback)
    {
        UIAtlas atlas;
        if (!mAtlases.TryGetValue(atlasName, out atlas))
        {
            atlas = new UIAtlas(atlasName);
            mAtlases[atlasName] = atlas;
        }
        if (callback != null)
        {
            callback(atlas);
        }
    }

    public bool IsSpriteExist(string path)
    {
        SpriteInfo info = GetSpriteInfo(path);
        if (info == null)
        {
            return false;
        }
        bool exists = false;
        LoadAtlas(info._atlasName, atlas => exists = atlas.GetSprite(info._spriteName) != null);
        return exists;
    }

    /// <summary>
    /// The atlas (folder part) and sprite (last part) of a path; null for a path without both.
    /// </summary>
    public SpriteInfo GetSpriteInfo(string path)
    {
        int slash = string.IsNullOrEmpty(path) ? -1 : path.LastIndexOf('/');
        if (slash <= 0 || slash == path.Length - 1)
        {
            return null;
        }
        return new SpriteInfo { _atlasName = path.Substring(0, slash), _spriteName = path.Substring(slash + 1) };
    }
}
