/// <summary>
/// A gacha probability picture and how many rows of rates it holds.
/// </summary>
public class GachaProbInfo
{
    public string ImgName;
    public int DataRow;

    public GachaProbInfo(string imgName, int dataRow)
    {
        ImgName = imgName;
        DataRow = dataRow;
    }
}
