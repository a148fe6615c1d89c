/*
 * Shows the current main story and the one after it in fixed tiles. RefreshUI rebuilds _models
 * through ResetData, then enables one icon per model and hides the rest. OnClickMainStoryIcon
 * plays the first story or explains why it is locked.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class MainStoryPage : ViewController
{
	public GameObject       NoTipGo;
	public MainStoryIcon[]  StoryIcons;
	private List<StoryModel> _models = new List<StoryModel>();
	public override ViewQueue MyViewQueue {get {return ViewQueue.ViewPage;} }
	public override AidViewType MyAidType { get { return AidViewType.None; } }
	public override void RefreshUI()
	{
		base.RefreshUI();
		ResetData();
		int count = _models.Count;
		NoTipGo.SetActiveEx(count < 1);
		for (int i = 0, j = StoryIcons.Length; i < j; i++)
		{
			if (count > i)
			{
				StoryIcons[i].gameObject.SetActiveEx(true);
				StoryIcons[i].SetModel(_models[i]);
			}
			else
			{
				StoryIcons[i].gameObject.SetActiveEx(false);
			}
		}
	}
	/// <summary>
	/// 前两个lv查看当前Story
	/// </summary>
	void ResetData()
	{
		_models.Clear();
		// Scans StoryWithTypeSon[0] in order and stops at the first Opend story. Example: in a
		// list of 5 where index 2 is Opend, stories 2 and 3 are kept; if the Opend story is last
		// only it is kept; if none is Opend the list stays empty.
		for (var i = 0; i < StoryModel.StoryWithTypeSon[0].Count; i++)
		{
			var model = StoryModel.StoryWithTypeSon[0][i];
			if (model.State == StoryState.Opend)
			{
				_models.Add(model);
				if (i < StoryModel.StoryWithTypeSon[0].Count - 1)
				{
					model = StoryModel.StoryWithTypeSon[0][i + 1];
					_models.Add(model);
				}
				break;
			}
		}
	}
	void OnClickMainStoryIcon(object o)
	{
		var icon = o as MainStoryIcon;
		// The second tile never starts a story; it only shows the enter condition of _models[1].
		if (icon.Index == 0)
		{
			if (_models[0].StoryTownConfig.Condition.CanEnter())
			{

				// The switch state and CurrentAVG are set before SwitchToAVG, the same sequence
				// the list pages use.
				NavigateController.SwitchState = SceneSwitchState.StoryListToAvg;
				StoryRequest.CurrentAVG = _models[0];
				YLAVGView.SwitchToAVG(_models[0].StoryTownConfig.file_name);
			}
			else
			{
				Navigation.OpenViewAsync<DescriptionListView>(false, ret =>
				{
					(ret as DescriptionListView).SetDescription(TextConfig.Tr(10101025), _models[0].StoryTownConfig.Condition.GetConditionDes());
				});
			}
		}
		else
		{
			Navigation.OpenViewAsync<DescriptionListView>(false, ret =>
			{
				(ret as DescriptionListView).SetDescription(TextConfig.Tr(10101025), _models[1].StoryTownConfig.Condition.GetConditionDes());
			});
		}
	}
}
