/*
 * Lays a page's login rewards out in rows of four. SetPage copies the rewards, makes sure enough
 * row groups and icons exist, parents each icon into its row, then binds each icon to its reward.
 * Rows and icons are pooled in lists that only grow, so later calls reuse earlier objects and hide
 * any surplus rather than destroying it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginRewardPageCell : PageViewCell
{
    const int ColumnCount = 4;

    public GameObject ItemPrefab;
    public UnityEngine.UI.HorizontalLayoutGroup horizontalGroup;
    private LoginRewardPage _page;
    private List<LoginRewardModel> _models = new List<LoginRewardModel>();
    private List<LoginRewardIconNew> rewardIcons = new List<LoginRewardIconNew>();
    private List<HorizontalLayoutGroup> groups = new List<HorizontalLayoutGroup>();

    public List<LoginRewardIconNew> RewardIcons
    {
        get
        {
            return rewardIcons;
        }
    }

    public void SetPage(LoginRewardPage page)
    {
        _page = page;
        ResetData();
        // Order matters: MoveIcons indexes both groups and rewardIcons, so both must be sized
        // first.
        CreateGroups(_models.Count);
        CreateItems(_models.Count);
        MoveIcons(_models.Count);
        SetIconReward();
    }

    private void ResetData()
    {
        List<LoginRewardModel> src = _page.Rewards;
        _models.Clear();
        _models.AddRange(src);
    }

    private void CreateGroups(int itemCount)
    {
        // For example, 10 rewards need ceil(10 / 4) = 3 rows.
        int needGroupCount = Mathf.CeilToInt(itemCount / (float)ColumnCount);
        for (int i = groups.Count; i < needGroupCount; i++)
        {
            // Rows are clones of the template group, added under its parent after the existing
            // children; the template itself is never in the list.
            HorizontalLayoutGroup group = Instantiate(horizontalGroup, horizontalGroup.transform.parent, false);
            group.gameObject.SetActiveEx(true);
            group.transform.SetAsLastSibling();
            groups.Add(group);
        }

        for (int i = 0; i < groups.Count; i++)
        {
            groups[i].gameObject.SetActiveEx(i < needGroupCount);
            if (i < needGroupCount)
            {
                // Common pages center each row with no padding; other types copy the template's
                // padding and alignment.
                if (_page.pageType == LoginPageType.Common)
                {
                    groups[i].padding = new RectOffset(0, 0, 0, 0);
                    groups[i].childAlignment = TextAnchor.MiddleCenter;
                }
                else
                {
                    groups[i].padding = horizontalGroup.padding;
                    groups[i].childAlignment = horizontalGroup.childAlignment;
                }
            }
        }
    }

    private void MoveIcons(int itemCount)
    {
        for (int i = 0; i < itemCount; i++)
        {
            // Reward 9 goes to row 2 (9 / 4) at position 1 (9 % 4).
            int groupIndex = i / ColumnCount;
            int index = i % ColumnCount;
            rewardIcons[i].transform.SetParent(groups[groupIndex].transform);
            rewardIcons[i].transform.SetSiblingIndex(index);
        }
    }
    private void CreateItems(int itemCount)
    {
        if (itemCount > rewardIcons.Count)
        {
            CreateNewItems(itemCount, rewardIcons);
        }
        HideOldItems(itemCount, rewardIcons);
    }

    private void CreateNewItems(int itemCount, List<LoginRewardIconNew> list)
    {
        int currentItemCount = list.Count;
        for (int i = currentItemCount; i < itemCount; i++)
        {
            // New icons start under the template group and are moved into their row by MoveIcons.
            GameObject item = GameObject.Instantiate(ItemPrefab, horizontalGroup.transform, false);
            item.SetActiveEx(true);
            LoginRewardIconNew icon = item.GetComponent<LoginRewardIconNew>();
            icon.OnCreate();
            icon.rectTransform.localScale = Vector3.one;
            list.Add(icon);
        }
    }

    void HideOldItems(int itemCount, List<LoginRewardIconNew> list)
    {
        int currentItemCount = list.Count;
        for (int i = 0; i < currentItemCount; i++)
        {
            // Icons past itemCount are hidden, not removed, so a shorter page after a longer one
            // leaves them pooled.
            list[i].gameObject.SetActiveEx(i < itemCount);
        }
    }

    void SetIconReward()
    {
        for (int i = 0, count = _models.Count; i < count; i++)
        {
            LoginRewardIconNew icon = rewardIcons[i];
            icon.SetLoginReward(_models[i]);
        }
    }
}
