/*
 * Shows the unfinished stories of an operate activity in a fixed row of icon slots.
 * SetMainActivity stores the activity, filters its stories into m_Configs and calls UpdatePage,
 * which fills or hides each slot. OnClickMainStoryIcon reads the same list by icon index, so it
 * relies on SetMainActivity having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class ActivityStorySubPage : ViewController
{
	public GameObject NoTipGo;
	public UIImage    TitleBg; 
	public MainStoryIcon[] StoryIcons;
	protected OperateActivityMainModel  s_mainModel;
	private List<StoryModel> m_Configs = new List<StoryModel>();

	public override ViewQueue MyViewQueue { get {return ViewQueue.ViewPage;} }
	public override AidViewType MyAidType { get { return AidViewType.None; } }
	public void SetMainActivity(OperateActivityMainModel mainModel)
	{
		s_mainModel = mainModel;
		ActivityIconConfig config = ConfigModel<ActivityIconConfig>.Get(mainModel.icon_id);
		// Cleared first so a second call replaces the earlier activity's stories instead of adding
		// to them.
		m_Configs.Clear();
		// Keeps every story whose State is not Done, in the order mainModel.Storys gives them.
		foreach (StoryModel model in mainModel.Storys)
		{
			if (model.State == StoryState.Done)
			{
				continue;
			}
			else
			{
				m_Configs.Add(model);
			}
		}
		UpdatePage();
	}
	public void UpdatePage()
	{
		int count = m_Configs.Count;
		// The empty-state object shows only when no unfinished story is left.
		NoTipGo.SetActiveEx(count < 1);
		// Example: with 3 slots and 2 stories, slots 0 and 1 get models and slot 2 is hidden;
		// stories beyond the slot count are not shown.
		for (int i = 0, j = StoryIcons.Length; i < j; i++)
		{
			if (count > i)
			{
				StoryIcons[i].gameObject.SetActiveEx(true);
				StoryIcons[i].SetModel(m_Configs[i]);
			}
			else
			{
				StoryIcons[i].gameObject.SetActiveEx(false);
			}
		}
	}
	void OnClickMainStoryIcon(object o)
	{
		var icon = o as MainStoryIcon;
		// Only the first icon can start a story; any other icon shows the enter condition of
		// m_Configs[1].
		if (icon.Index == 0)
		{
			if (m_Configs[0].StoryTownConfig.Condition.CanEnter())
			{
				NavigateController.SwitchState = SceneSwitchState.ActivityStoryToAvg;
				// CurrentAVG is looked up again through StoryModel.Get by config id rather than
				// taken from m_Configs[0].
				StoryRequest.CurrentAVG = StoryModel.Get(m_Configs[0].StoryTownConfig.id);
				YLAVGView.SwitchToAVG(m_Configs[0].StoryTownConfig.file_name);
			}
			else
			{
				Navigation.OpenViewAsync<DescriptionListView>(false, ret =>
				{
					(ret as DescriptionListView).SetDescription(TextConfig.Tr(10101025), m_Configs[0].StoryTownConfig.Condition.GetConditionDes());
				});
			}
		}
		else
		{
			Navigation.OpenViewAsync<DescriptionListView>(false, ret =>
			{
				(ret as DescriptionListView).SetDescription(TextConfig.Tr(10101025), m_Configs[1].StoryTownConfig.Condition.GetConditionDes());
			});
		}
	}
}
