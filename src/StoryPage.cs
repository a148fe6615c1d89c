/*
 * Lays out one role's branching story chart as vertical rows inside GridRect. SetModel sizes the
 * grid from the number of steps, puts FirstGroup at the top, reuses or clones SecondGroup for the
 * middle steps and puts ThirdGroup last. It then lights the paths between steps along the role's
 * StoryLines and its current story. Clones are cached in GroupIcons by row index and reused on
 * later calls, and surplus rows are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class StoryPage : ViewController
{
	public RectTransform GridRect;
	public Vector2 OffSet = new Vector2(-15, 0);
	public GroupStoryIcon FirstGroup;
	public GroupStoryIcon SecondGroup;
	public GroupStoryIcon ThirdGroup;
	/// <summary>
	/// Row heights for the top, middle and bottom rows; ThirdAdd is extra room for a three-story
	/// final step.
	/// </summary>
	float FirstHeight = 200;
	float SecondHeight = 200;
	float ThirdHeight = 320;
	float ThirdAdd = 150;
	float StartX;
	GameObject PrefabGo;
	Dictionary<int, GroupStoryIcon> GroupIcons = new Dictionary<int, GroupStoryIcon>();
	bool isInit;
	float StartY;
	public override ViewQueue MyViewQueue { get { return ViewQueue.ViewPage; } }
	public override AidViewType MyAidType { get { return AidViewType.None; } }
	protected override void Awake()
	{
		base.Awake();
		// SecondGroup serves as the template cloned for middle rows.
		PrefabGo = SecondGroup.gameObject;
		// Key 0 is the top row, so for i = 1 GroupIcons[i - 1] is FirstGroup.
		GroupIcons.Add(0, FirstGroup);
	}
	public void SetModel(RoleModel role)
	{
		var roleStory = StoryModel.GetRoleStory(role.config_id);
		var storyGroup = roleStory.StoryByStep;
		var groupCount = storyGroup.Count;
		// Steps are read by keys 1 through groupCount. Example: 4 steps give 200 + 200 × 2 + 320 =
		// 920, or 1070 when the last step has three stories.
		var height = FirstHeight + SecondHeight * (groupCount - 2) + ThirdHeight;
		if (storyGroup[groupCount].Count == 3)
			{
				height += ThirdAdd;
			}
		var size = GridRect.sizeDelta;
		size.y = height;
		GridRect.sizeDelta = size;
		// Rows are placed downward from half the height: for 920 the top row's centre is 460 − 100
		// = 360.
		StartY = height * 0.5f;
		FirstGroup.SetGroupStorys(storyGroup[1]);
		FirstGroup.GetComponent<RectTransform>().anchoredPosition = Vector2.up * (StartY - FirstHeight * 0.5f);
		StartY -= FirstHeight;
		var count = roleStory.StoryLines.Count;
		var formerIndex = 0;
		var latterIndex = 0;
		// Middle rows use keys 1 to groupCount − 2, and row i shows step i + 1.
		for (var i = 1; i < groupCount - 1; i++)
		{
			if (GroupIcons.ContainsKey(i))
			{
				GroupIcons[i].gameObject.SetActiveEx(true);
				GroupIcons[i].GetComponent<RectTransform>().anchoredPosition = Vector2.up * (StartY - SecondHeight * 0.5f);
				GroupIcons[i].SetGroupStorys(storyGroup[i+1]);
			}
			else
			{
				var go = Instantiate(PrefabGo, GridRect);
				go.SetActiveEx(true);
				var rect = go.GetComponent<RectTransform>();
				var icon = go.GetComponent<GroupStoryIcon>();
				icon.Index = i;
				GroupIcons[i] = icon;
				rect.anchoredPosition = Vector2.up * (StartY - SecondHeight * 0.5f);
				icon.SetGroupStorys(storyGroup[i+1]);
			}
			StartY -= SecondHeight;
			// When the chosen line reaches past this row, the path from step i to step i + 1 is
			// lit on the previous row, using the slot each chosen story holds in its step.
			if (count > i)
			{
				formerIndex = storyGroup[i].IndexOf(roleStory.StoryLines[i - 1]);
				latterIndex = storyGroup[i+1].IndexOf(roleStory.StoryLines[i]);
				GroupIcons[i-1].SetLatterPath(formerIndex, latterIndex);
			}
		}
		// Hides cached rows from groupCount − 1 upward that are left over from a role with more
		// steps; the Max keeps FirstGroup at key 0 visible.
		for (var j = Mathf.Max(groupCount - 1, 1); GroupIcons.ContainsKey(j); j++)
		{
			GroupIcons[j].gameObject.SetActiveEx(false);
		}
		var last = ThirdGroup.GetComponent<RectTransform>();
		// Moved to the last sibling so it draws above the cloned rows.
		last.SetAsLastSibling();
		last.anchoredPosition = Vector2.up * (StartY - ThirdHeight * 0.5f);
		ThirdGroup.Index = groupCount -1;
		ThirdGroup.SetGroupStorys(storyGroup[groupCount], true);
		// There are three cases: the line reaches the last step; the line ends one step short and
		// the current story sits in the last step; or the line stops earlier and the path from
		// step count to the current story in step count + 1 is lit on row count − 1.
		if (count == groupCount)
		{
			formerIndex = storyGroup[groupCount - 1].IndexOf(roleStory.StoryLines[groupCount - 2]);
			latterIndex = storyGroup[groupCount].IndexOf(roleStory.StoryLines[groupCount - 1]);
			ThirdGroup.SetFormerPath(formerIndex, latterIndex, storyGroup[groupCount].Count);
		}
		else if (count + 1 == groupCount)
		{
			formerIndex = storyGroup[groupCount - 1].IndexOf(roleStory.StoryLines[groupCount - 2]);
			latterIndex = storyGroup[groupCount].IndexOf(roleStory.Current);
            ThirdGroup.SetFormerPath(formerIndex, latterIndex, storyGroup[groupCount].Count);
		}
		else if(count > 0)
		{
			formerIndex = storyGroup[count].IndexOf(roleStory.StoryLines[count - 1]);
			latterIndex = storyGroup[count+1].IndexOf(roleStory.Current);
			GroupIcons[count-1].SetLatterPath(formerIndex, latterIndex);
		}
		
	}
}
