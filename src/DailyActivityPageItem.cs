/*
 * A clickable activity icon that opens DailyActivityView filtered to its activity's category and
 * exact type.
 */
using UnityEngine;

/// <summary>
/// 活动板块item
/// </summary>
public class DailyActivityPageItem : MonoBehaviour
{
    public UIImage icon;

    private DailyActivityModel _model;

    public void SetModel(DailyActivityModel model)
    {
        _model = model;
        icon.spriteInfo = _model.GetSmallIcon();
    }

    public void OnClickItem()
    {
        // Clicks are blocked while a guide tip is pending, which is shown as an alert instead, or
        // while a bubble AVG view is active.
        if (UserModel<GuideModel, GuideConfig>.User.Tips != string.Empty)
        {
            AlertHelper.Open(UserModel<GuideModel, GuideConfig>.User.Tips, null);
            return;
        }
        if (BubbleAVGView.IsActive())
        {
            return;
        }
        var type = (DailyActivityData.ActivityType)(_model.type / 100);
        ViewController.Navigation.OpenViewAsync<DailyActivityView>(false, (ret) =>
        {
            (ret as DailyActivityView).SetType(type, _model.type);
        });
    }
}
