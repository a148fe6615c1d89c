/*
 * Reward cell that shows a reward's icon, its count as text such as "x5", and its name when a name
 * label is assigned.
 */
using UnityEngine;

public class VELDEBEXRewardItem : TableViewCell
{
    public UIText RewardNameText;
    public UIText RewardCountText;
    public UIImage Icon;

    public void SetReward(RewardModel model)
    {
        Icon.spriteInfo = model.GetIcon();

        this.SetCount(model.num);

        if (RewardNameText != null)
        {
            RewardNameText.text = model.GetName();
        }
    }

    public void SetCount(long count)
    {
        // Counts below 1 hide the label, so 0 shows nothing while 5 shows as x5.
        if (count < 1)
        {
            RewardCountText.gameObject.SetActiveEx(false);
        }
        else
        {
            RewardCountText.gameObject.SetActiveEx(true);
            RewardCountText.text = "x" + count.ToString();
        }
    }
}
