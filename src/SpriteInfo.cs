using System;

/// <summary>
/// Names a sprite by its atlas and its name in that atlas; UIImage and UISpriteRenderer load it.
/// </summary>
[Serializable]
public class SpriteInfo
{
    public string _atlasName;
    public string _spriteName;

    public SpriteInfo DeepClone()
    {
        return new SpriteInfo { _atlasName = _atlasName, _spriteName = _spriteName };
    }
}
