/// <summary>
/// The item whose details are open.
/// </summary>
public class ItemDataModel : BaseDataModel
{
    public ItemConfig SelectItem;
}
