/// <summary>
/// Holds a single public float, NeedUpdateFileSizes, for callers to set and read.
/// </summary>
public class AssetUpdateDataModel
{
    public float NeedUpdateFileSizes;
}
