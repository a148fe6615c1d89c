/*
 * Table page of opened town stories, plus the cell type that draws them. VELDEBEXStoryPage
 * collects each Opend story from StoryModel.TownStorys in Awake and RefreshUI, sorts enterable
 * ones first and then by config id, and serves them to the table. Each cell is filled by
 * VELDEBEXStoryIcon.SetModel, while SetActStoryInfo is the simpler fill used by
 * LoopActivityStorySubPage.
 */
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine;

public class VELDEBEXStoryIcon : TableViewCell
{
	/// <summary>
	/// Fixed cell size returned to the table by both VELDEBEXStoryPage and LoopActivityStorySubPage.
	/// </summary>
	public static Vector2 CellSize = new Vector2(530, 158);
	public GameObject GroupTag;
	public GameObject NewTagGo;
	public GameObject RewardGo;
	public GameObject LockGo;
	public UIImage    RewardIcon;
	public UIText     RewardCount;
	public UIText     LockText;
	public UIText     StoryName;
	public void SetModel(StoryTownConfig config, bool isEnd = false)
	{
		// GroupTag shows for opened configs except on the last row; NewTagGo shows for every
		// opened one.
		GroupTag.SetActiveEx(config.isOpened && !isEnd);
		NewTagGo.SetActiveEx(config.isOpened);
		// For opened configs the enter condition alone sets the lock. Otherwise the story model is
		// also checked: a failed condition shows one lock text, an Opend state unlocks, and any
		// other state shows a second lock text.
		if (config.isOpened)
		{ 
			if (!config.Condition.CanEnter())
			{
				LockGo.SetActiveEx(true);
				LockText.text = TextConfig.Tr(10900001); 
			}	
			else
			{
				LockGo.SetActiveEx(false);
			}
		}
		else
		{
			StoryModel model = StoryModel.Get(config.id);
			if (!config.Condition.CanEnter())
			{
				LockGo.SetActiveEx(true);
				LockText.text = TextConfig.Tr(10900001);
			}
			else if(model.State == StoryState.Opend)
			{
				LockGo.SetActiveEx(false);
			}
			else
			{
				LockGo.SetActiveEx(true);
				LockText.text = TextConfig.Tr(10900002);
			}	
		}
		if (config.Reward == null || config.Reward.Unit == null)
		{
			RewardGo.SetActiveEx(false);
		}
		else
		{
			RewardGo.SetActiveEx(true);
			var crUnit = config.Reward.Unit;
			RewardIcon.spriteInfo = crUnit.GetIcon();
			RewardCount.text = "x" + crUnit.num;
		}
		StoryName.text = config.name;
	}
	/// <summary>
	/// Same as SetModel without the opened and state checks: the lock depends only on the enter
	/// condition.
	/// </summary>
	public void SetActStoryInfo(StoryTownConfig config, bool isEnd = false)
	{
		GroupTag.SetActiveEx(config.isOpened && !isEnd);
		NewTagGo.SetActiveEx(config.isOpened);
		if (!config.Condition.CanEnter())
		{
			LockGo.SetActiveEx(true);
			LockText.text = TextConfig.Tr(10900001);
		}	
		else
		{
			LockGo.SetActiveEx(false);
		}
		if (config.Reward == null || config.Reward.Unit == null)
		{
			RewardGo.SetActiveEx(false);
		}
		else
		{
			RewardGo.SetActiveEx(true);
			var crUnit = config.Reward.Unit;
			RewardIcon.spriteInfo = crUnit.GetIcon();
			RewardCount.text = "x" + crUnit.num;
		}
		StoryName.text = config.name;
	}
}
public class VELDEBEXStoryPage : ViewController, ITableViewDataSource
{
	private List<StoryModel> _models = new List<StoryModel>();
	public GameObject NoTipGo;
	public TableViewController Grid;
	/// <summary>
	/// Copy of _models.Count after ResetData; OnCellUpdate compares against it to find the last
	/// row.
	/// </summary>
	public int 				  Count;
	public override ViewQueue MyViewQueue {get {return ViewQueue.ViewPage;} }
	public override AidViewType MyAidType { get { return AidViewType.None; } }
	protected override void Awake()
	{
		base.Awake();
		// Filled in Awake so the table has data if it asks before the first RefreshUI.
		ResetData();
	}
	public override void RefreshUI()
	{
		base.RefreshUI();
		ResetData();
		Grid.Reload();
	}
	void ResetData()
	{
		_models.Clear();
		foreach (var kv in StoryModel.TownStorys)
		{
			// Only Opend stories are listed; the order of TownStorys does not matter because the
			// list is sorted afterwards.
			if (kv.Value.State != StoryState.Opend)
			{
				continue;
			}
			_models.Add(kv.Value);
		}
		// Example: ids 5 (enterable), 3 (locked) and 7 (enterable) end up as 5, 7, 3.
		_models.Sort((a, b) =>
		{
			var condition1 = b.Config.CanEnter();
            var condition2 = a.Config.CanEnter();
			if (condition1 == condition2)
				return (a.Config.id).CompareTo(b.Config.id);
			else
				return condition1.CompareTo(condition2);
		}); 
		Count = _models.Count;
	}
	public void OnCellClick(TableViewController table, TableViewCell cell)
	{
		var model = _models[cell.Index];
		// ResetData keeps only Opend stories, so the else branch is reached only if a story's
		// state changed after the list was built.
		if (model.State == StoryState.Opend)
		{
			if (model.StoryTownConfig.Condition.CanEnter())
			{
				NavigateController.SwitchState = SceneSwitchState.StoryListToAvg;
				StoryRequest.CurrentAVG = model;
				YLAVGView.SwitchToAVG(model.StoryTownConfig.file_name);
			}
			else
			{
				Navigation.OpenViewAsync<DescriptionListView>(false, (o) =>
				{
					(o as DescriptionListView).SetDescription(TextConfig.Tr(10101025), model.StoryTownConfig.Condition.GetConditionDes());
				});
			}
		}
		else
		{
			TextChangedView.AddChangedAndShow(TextConfig.Tr(11502001));
		}
	}
	public int OnCellCountGet(TableViewController table)
	{
		return _models.Count;
	}
	/// <summary>
	/// Long touches are ignored.
	/// </summary>
	public void OnCellLongTouch(TableViewController table, TableViewCell cell)
	{
	}
	public Vector2 OnCellSizeGet(TableViewController table, int index)
	{
		return VELDEBEXStoryIcon.CellSize;
	}
	public void OnCellUpdate(TableViewController table, TableViewCell cell)
	{
		(cell as VELDEBEXStoryIcon).SetModel(_models[cell.Index].StoryTownConfig, cell.Index + 1 == Count);
	}
	public void OnClickAll()
	{

	}
}
