using UnityEngine;

/// <summary>
/// A sprite atlas: its sprites are loaded by name from Resources/Atlas/&lt;atlas&gt;/.
/// </summary>
public class UIAtlas
{
    public string atlasName;

    public UIAtlas(string atlasName)
    {
        this.atlasName = atlasName;
    }

    public Sprite GetSprite(string spriteName)
    {
        return Resources.Load<Sprite>("Atlas/" + atlasName + "/" + spriteName);
    }
}
