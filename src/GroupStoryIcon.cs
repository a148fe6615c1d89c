/*
 * Cell for one step of a branching story chart: it holds up to three story icons and the path
 * objects that link it to the next step, and StoryPage decides which paths to light.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GroupStoryIcon : TableViewCell
{
	public SubStoryIcon[] StoryIconGroups;
	public GameObject[]   Paths;
	public void	SetGroupStorys(List<StoryModel> list, bool isEnd = false)
	{
		var count = list.Count;
		// A non-final step, or a final step with three stories, fills slots in order; a two-story
		// final step uses outer slots 0 and 2 and hides the middle one.
		if (!isEnd || count == 3)
		{
			for (var i = 0; i < count; i++)
			{
				StoryIconGroups[i].SetModel(list[i]);
			}
		}
		else
		{
			StoryIconGroups[0].SetModel(list[0]);
			StoryIconGroups[2].SetModel(list[1]);
			StoryIconGroups[1].gameObject.SetActiveEx(false);
		}
	}
	/// <summary>
	/// 两个GroupStoryIcon之间的路径指示
	/// </summary>
	public void SetLatterPath(int firstIndex, int secondIndex)
	{
		// Paths is read as two entries per former slot: former slot 1 to latter slot 0 lights
		// Paths[2].
		Paths[(firstIndex * 2) + secondIndex].SetActiveEx(true);
	}
	public void SetFormerPath(int firstIndex, int secondIndex, int count)
	{
		// Example: SetFormerPath(2, 1, 2) lights Paths[2 + 2 + 2] = Paths[6], while with count 3
		// it would light Paths[4].
		if (count == 3 || secondIndex == 0)
		{
			Paths[firstIndex + secondIndex * 2].SetActiveEx(true);
		}
		else
		{
			Paths[firstIndex + secondIndex * 2 + 2].SetActiveEx(true);
		}
	}
}
