/*
 * Table cell for an activity store that shows GameTimeTool's rest-day text for store_end_time and
 * the store icon at native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreMainCell : TableViewCell
{
    public static readonly Vector2 CellSize = new Vector2(480f, 150f);

    public UIImage bgIcon;
    public UIText timeText;

    public void SetModel(OperateActivityMainModel model)
    {
        timeText.text = GameTimeTool.GetRestDay(model.store_end_time);
        bgIcon.spriteInfo = model.GetStoreIcon();
        bgIcon.SetNativeSize();
    }
}
