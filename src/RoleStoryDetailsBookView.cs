/*
 * Lays out a role's story steps as a vertical chain of groups and draws the chosen path between
 * them. StoryByStep is read by step keys 1 through max. Step 1 goes in FirstGroup, middle steps go
 * in clones of SecondGroup, and the last step goes in ThirdGroup. Clones are kept in GroupIcons by
 * index, so a later SetModel reuses them. StoryLines holds the stories already chosen, one per
 * step, and Current is the one in progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleStoryDetailsBookView : ViewController
{
	public RectTransform GridRect;
	public RoleStoryGroupItem FirstGroup;
	public RoleStoryGroupItem SecondGroup;
	public RoleStoryGroupItem ThirdGroup;
	GameObject PrefabGo;
    public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }
    public override ViewQueue MyViewQueue { get { return ViewQueue.NeedCommonView; } }
	public override string ViewNameStr { get { return TextConfig.Tr(11900313); } }
	private float StartY;//当前起始Y
	private float FirstHeight = 140f;//第1个承接节点的高度
	private float SecondHeight = 140f;//第2个开始的节点高度
	private float ThirdHeight = 200f;//最后一个节点的高度
	private float ThirdAdd = 150f;//如果最后一个节点未显示完整，增加此值
	private Dictionary<int, RoleStoryGroupItem> GroupIcons = new Dictionary<int, RoleStoryGroupItem>();
	
	protected override void Awake()
	{
		base.Awake();
		PrefabGo = SecondGroup.gameObject;
		// Index 0 is the group for step 1. Group i shows step i + 1.
		GroupIcons.Add(0, FirstGroup);
	}
	
	public void SetModel(RoleModel role)
	{
		var roleStory = StoryModel.GetRoleStory(role.config_id);
		var roleStoryDic = roleStory.StoryByStep;
		int max = roleStoryDic.Count;
		
		// With 4 steps: 140 + 140 × 2 + 200 = 620. If the last step has three stories, this
		// becomes 770.
		var height = FirstHeight + SecondHeight * (max - 2) + ThirdHeight;
		if (roleStoryDic[max].Count == 3) height += ThirdAdd;
		var Vec = GridRect.sizeDelta;
		Vec.y = height;
		GridRect.sizeDelta = Vec;
		// Positions are measured from the grid centre, so the top edge is at half the height.
		StartY = height * 0.5f;
		
		FirstGroup.SetGroupStorys(roleStoryDic[1], false);
		FirstGroup.GetComponent<RectTransform>().anchoredPosition = Vector2.up * (StartY - FirstHeight * 0.5f);
		StartY -= FirstHeight;
		
		int candix = roleStory.StoryLines.Count;
		int firstidx = 0;
		int secondidx = 0;
		
		// Fills the middle steps 2 through max − 1. Step i + 1 goes in group i.
		for (var i = 1; i < max - 1; i++)
		{
			if (GroupIcons.ContainsKey(i))
			{
				GroupIcons[i].SetGroupStorys(roleStoryDic[i + 1], false);
			}
			else
			{
				var go = GameObject.Instantiate(PrefabGo, GridRect);
				go.SetActiveEx(true);
				RectTransform rect = go.GetComponent<RectTransform>();
				var group = go.GetComponent<RoleStoryGroupItem>();
				group.Index = i;
				GroupIcons[i] = group;
				rect.anchoredPosition = Vector2.up * (StartY - SecondHeight * 0.5f);
				group.SetGroupStorys(roleStoryDic[i + 1], false);
			}
			StartY -= SecondHeight;
			
			// When steps i and i + 1 both have a chosen story, the link between them is drawn from
			// the group that shows step i.
			if (candix > i)
			{
				firstidx = roleStoryDic[i].IndexOf(roleStory.StoryLines[i - 1]);
				secondidx = roleStoryDic[i + 1].IndexOf(roleStory.StoryLines[i]);
				GroupIcons[i - 1].SetLatterPath(firstidx, secondidx);
			}
		}
		
		RectTransform ThirdRect = ThirdGroup.GetComponent<RectTransform>();
		// Moves the last group after any clones added above, so it is drawn over them.
		ThirdRect.SetAsLastSibling();
		ThirdRect.anchoredPosition = Vector2.up * (StartY - ThirdHeight * 0.5f);
		ThirdGroup.Index = max - 1;
		ThirdGroup.SetGroupStorys(roleStoryDic[max], true);
		// Every step is chosen, so the link into the last step ends at its chosen story.
		if (candix == max)
		{
			firstidx = roleStoryDic[max - 1].IndexOf(roleStory.StoryLines[max - 2]);
			secondidx = roleStoryDic[max].IndexOf(roleStory.StoryLines[max - 1]);
			ThirdGroup.SetFormerPath(firstidx, secondidx, roleStoryDic[max].Count);
		}
		else if (candix + 1 == max)
		{
			firstidx = roleStoryDic[max - 1].IndexOf(roleStory.StoryLines[max - 2]);
			secondidx = roleStoryDic[max].IndexOf(roleStory.Current);
			ThirdGroup.SetFormerPath(firstidx, secondidx, roleStoryDic[max].Count);
		}
		else if (candix > 0)
		{
			firstidx = roleStoryDic[candix].IndexOf(roleStory.StoryLines[candix - 1]);
			secondidx = roleStoryDic[candix + 1].IndexOf(roleStory.Current);
			GroupIcons[candix - 1].SetLatterPath(firstidx, secondidx);
		}
	}
}
