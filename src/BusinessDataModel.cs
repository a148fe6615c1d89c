/// <summary>
/// Holds the timestamp of the next refresh and its cost; Initialization resets them to 0 and a new
/// Cost.
/// </summary>
public class BusinessDataModel : BaseDataModel
{
    //刷新也的时间戳，如果该时间戳小于本地时间，则客户端弹出提示，否则显示小红点  如果点击商会的开始刷新，则可以点击主页底部商会弹出商会界面
    public int next_fresh_date;
    public Cost fresh_cost = new Cost();

    internal override void Initialization()
    {
        base.Initialization();
        next_fresh_date = 0;
        fresh_cost = new Cost();
    }
}
