/*
 * Hosts the story tab pages and switches between them by StoryTag, whose int value indexes Pages
 * and BtnAnis. Tab clicks go to OnChangeTag, which shows one page, stores the tag in the static
 * m_StoryTag and in StoryTownConfig.SetTag, then calls RefreshUI. RefreshUI refreshes that page,
 * updates the button selection and, if rewards are waiting, shows them at the end of the frame.
 * Because m_StoryTag is static, the last chosen tab carries over to later instances of this view.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class RolesStoryView : ViewController
{
	public static StoryTag m_StoryTag = StoryTag.MainStory;
	public ViewController[] Pages;
	public RectTransform[]  Btns;
	public UIText[]  CountTips;
	public SelectedAnimation[] BtnAnis;
	protected RedDotDataModel mRedDotDataModel;
	public override ViewQueue MyViewQueue {get {return ViewQueue.NeedCommonView;} }
	public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }
	public override string ViewNameStr { get {return "#$16077b7c$#";} }
	protected override void Awake() 
	{
		base.Awake();
		mRedDotDataModel = ModelMgr.GetInstance().GetModel<RedDotDataModel>();
	}
	public override void CheckNetwork()
	{
		base.CheckNetwork();
		StoryRequest.GetAllRoleStories(null);// 这个主要，不要动
	}
	private void __Story_RoleStoryView()
	{
		StoryRequest.GetAllTownStories(null);// 这个主要，不要动
	}
	private void __Story_TownStoryRecord()
	{
		// Reapplies the tag kept by StoryTownConfig, which shows the matching page and refreshes
		// it.
		OnChangeTag(StoryTownConfig.GetTag());
	}
	public override void RefreshUI()
	{
		base.RefreshUI();
		ModelMgr.GetInstance().GetModel<RedDotDataModel>().TriggerStoryRedDot();
		int index = (int)m_StoryTag;
		Pages[index].RefreshUI();
		for (int i = 0, j = BtnAnis.Length; i < j; i++)
		{
			 BtnAnis[i].SetSelected(i == (int)m_StoryTag);
		}

		// Rewards are shown only while the view is active and enabled, since the coroutine needs
		// an active object to run on.
		if (isActiveAndEnabled && RewardModel.NeedShow)
		{
			StartCoroutine(OpenNewView());
		}
	}
	IEnumerator OpenNewView()
	{
		// Waits to the end of the frame so the refreshed page is drawn before the reward popup
		// opens.
		yield return new WaitForEndOfFrame();
		if (this == null && !isActiveAndEnabled)
		{
			yield return null;
		}
		// Memory rewards take priority over tips, and only the first tip is shown; either way
		// ResetData clears the pending rewards so they are not shown twice.
		if (RewardModel.MemoryRewards.Count > 0)
		{
			var rewards = new List<RewardModel>(RewardModel.MemoryRewards);
			AlertHelper.OpenReward(rewards, TextConfig.Tr(10101014), null);
			RewardModel.ResetData();
		}
		else if (RewardModel.Tips.Count > 0)
		{
			TextChangedView.AddChangedAndShow(RewardModel.Tips[0]);
			RewardModel.ResetData();
		}
	}
	// 导航按钮  // 编辑器不要改这个地方的引用
	public void OnClickLine()
	{
		if (m_StoryTag != StoryTag.MainStory)
		{
			OnChangeTag(StoryTag.MainStory);
		}
	}		
	/// <summary>
	/// Only shows a message; this tab has no page to switch to.
	/// </summary>
	public void OnClickSpecail()
	{
		TextChangedView.AddChangedAndShow(TextConfig.Tr(10000004));
	}		
		
	public void OnClickVELDEBEX()
	{
		if (m_StoryTag != StoryTag.VELDEBEXStory)
		{
			OnChangeTag(StoryTag.VELDEBEXStory);
		}
	}
	public void OnClickActivity()
	{
		if (m_StoryTag != StoryTag.ActivityStory)
		{
			OnChangeTag(StoryTag.ActivityStory);
		}
	}		
	public void OnClickRoles()
	{
		if (m_StoryTag != StoryTag.RoleStory)
		{
			OnChangeTag(StoryTag.RoleStory);
		}
	}
	public void OnChangeTag(StoryTag tag)
	{
		int index = (int) tag;
		// Every page other than the chosen index is hidden, so Pages needs an entry for each
		// StoryTag value that can be chosen.
		for (int i = 0; i < Pages.Length; i++)
		{
			if (i == index)
			{
				Pages[i].gameObject.SetActiveEx(true);
			}
			else
			{
				Pages[i].gameObject.SetActiveEx(false);
			}
		}
		m_StoryTag = tag;
		StoryTownConfig.SetTag(tag);
		RefreshUI();
	}
	protected override void OnDestroy()
	{
		// Pending rewards are cleared on destroy so they do not appear in a later instance.
		RewardModel.ResetData();
		base.OnDestroy();
	}
}
