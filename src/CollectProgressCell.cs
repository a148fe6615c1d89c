/*
 * Shows one step of an item's world collection progress. The step level comes from the pair's Key.
 * Once the world count reaches the pair's Value, a fixed text is shown; before that, a count such
 * as 40/100 is shown. Missing item data counts as 0, and the arrow to the next step is hidden on
 * the final step.
 */
using System.Collections.Generic;
public class CollectProgressCell : TableViewCell
{
    public UIText CollectLvText;
    public UIText CollectProgressText;
    public UIImage Icon;
    public UIImage ArrowIcon;

    protected CollectItemData mCollectItemData;
    protected KeyValuePair<int, int> mCollectProgressPair;
    protected int mWorldCollectNum;

    public void SetCollectProgressInfo(CollectItemData collectItemData, KeyValuePair<int, int> keyValuePair, bool isFinalIndex = false)
    {
        mCollectItemData = collectItemData;
        mCollectProgressPair = keyValuePair;
        ArrowIcon.SetActiveEx(!isFinalIndex);
        CollectLvText.SetText(TextConfig.Tr(11900046, mCollectProgressPair.Key));
        mWorldCollectNum = mCollectItemData == null ? 0 : mCollectItemData.world_num;
        if (mWorldCollectNum >= mCollectProgressPair.Value)
        {
            CollectProgressText.SetText(TextConfig.Tr(11900045));
        }
        else
        {
            CollectProgressText.SetText("{0}/{1}", mWorldCollectNum, mCollectProgressPair.Value);
        }

        GameImageTool.SetCollectIcon(Icon, mCollectProgressPair.Key);
    }
}
