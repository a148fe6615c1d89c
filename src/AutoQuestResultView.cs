/*
 * Shows the role of the last auto exploration and one line per pending reward, using copies of a
 * hidden text template that are kept across refreshes; closing clears the pending rewards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a finished or skipped auto exploration brought: the role that went
/// (AutoQuestModel.LastAutoQuestRoleId) and the rewards left to show (RewardModel), taken on close.
/// </summary>
public class AutoQuestResultView : ViewController
{
    public UIText RoleName;
    public UIText ItemTemplate;

    private readonly List<UIText> mItems = new List<UIText>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        ItemTemplate.gameObject.SetActiveEx(false);
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        RoleModel role = RoleModel.Get(AutoQuestModel.LastAutoQuestRoleId);
        RoleName.SetText(role == null ? string.Empty : role.Config.role_name);
        List<RewardModel> rewards = RewardModel.Rewards;
        // The pool only grows: with 2 rows kept and 5 rewards, three copies are made under the
        // template's parent; with fewer rewards nothing is made.
        for (int i = mItems.Count; i < rewards.Count; i++)
        {
            mItems.Add(Instantiate(ItemTemplate, ItemTemplate.transform.parent));
        }
        for (int i = 0; i < mItems.Count; i++)
        {
            // Rows beyond the reward count stay in the pool but are hidden, so 5 rows and 3
            // rewards leave rows 3 and 4 off.
            mItems[i].gameObject.SetActiveEx(i < rewards.Count);
            if (i < rewards.Count)
            {
                mItems[i].name = "Item" + i;
                mItems[i].SetText(rewards[i].GetName() + " x" + rewards[i].num);
            }
        }
    }

    public override void OnCloseClick()
    {
        RewardModel.ResetData();
        base.OnCloseClick();
    }
}
