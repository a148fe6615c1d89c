/// <summary>
/// A skin shown in a gacha's picture, at a star.
/// </summary>
public class SkinInfo
{
    public int SkinID;
    public int Star;

    public SkinInfo(int skinId, int star)
    {
        SkinID = skinId;
        Star = star;
    }
}
