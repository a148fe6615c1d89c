/*
 * Dialog that shows a title and a description and grows its background panel to fit the
 * description text.
 */
using UnityEngine;


public class DescriptionListView : ViewController
{
    public RectTransform Par;
    public RectTransform TextTrans;
    public UIText Title;
    public UIText DesText;
    float BGHeight = 140f;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    public void SetDescription(string title, string des)
    {
        Title.text = title;
        DesText.text = des;
        Vector2 dest = Par.sizeDelta;
        // The text height is the preferred height plus 11, and the panel height is the fixed 140
        // plus that. For example, a preferred height of 200 gives a text rect of 211 and a panel
        // of 351.
        float height = DesText.preferredHeight + 11f;
        dest.y = BGHeight + height;
        Par.sizeDelta = dest;

        Vector2 tdest = TextTrans.sizeDelta;
        tdest.y = height;
        TextTrans.sizeDelta = tdest;
    }
}
