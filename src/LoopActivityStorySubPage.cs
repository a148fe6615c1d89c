/*
 * Lists an operate activity's unfinished stories in a scrolling table and serves as that table's
 * data source. SetMainActivity stores the activity, and ResetData rebuilds and sorts mStroyModels,
 * sets Count and the empty tip, then reloads Grid. The table then asks for count, size and
 * per-cell content, and clicks are mapped back to stories by cell index.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class LoopActivityStorySubPage : ViewController, ITableViewDataSource
{
	private List<StoryModel> mStroyModels = new List<StoryModel>();
	public TableViewController Grid;
	public GameObject NoTipGo;
	public UIImage    TitleBg; 
	protected OperateActivityMainModel  s_mainModel;
	protected int Count;
	public override ViewQueue MyViewQueue { get {return ViewQueue.ViewPage;} }
	public override AidViewType MyAidType { get { return AidViewType.None; } }
	public void SetMainActivity(OperateActivityMainModel mainModel)
	{
		s_mainModel = mainModel;
		ResetData();
	}
	void ResetData()
	{
		mStroyModels.Clear();
		foreach (StoryModel model in s_mainModel.Storys)
		{
			if (model.State == StoryState.Done)
			{
				continue;
			}
			else
			{
				mStroyModels.Add(model);
			}
		}
		// Enterable stories come first and then ascending config id, the same order VELDEBEXStoryPage
		// uses.
		mStroyModels.Sort((a, b) =>
			{
				// condition1 comes from b and condition2 from a, so this order ranks true ahead of
				// false: if only a can enter, false.CompareTo(true) is negative and a sorts first.
				var condition1 = b.Config.CanEnter();
				var condition2 = a.Config.CanEnter();
				if (condition1 == condition2)
					return (a.Config.id).CompareTo(b.Config.id);
				else
					return condition1.CompareTo(condition2);
			}); 
		// Count is kept so OnCellUpdate can mark the final row.
		Count = mStroyModels.Count;
		NoTipGo.SetActiveEx(Count < 1);
		Grid.Reload();
	}
	public void OnCellClick(TableViewController table, TableViewCell cell)
	{
		// cell.Index is used directly as a list index, so it matches only while the list is the
		// one from the last Grid.Reload.
		var model = mStroyModels[cell.Index];
		// Unlike VELDEBEXStoryPage, the story state is not checked here; only the enter condition
		// decides between playing and explaining.
		if (model.StoryTownConfig.Condition.CanEnter())
		{
			NavigateController.SwitchState = SceneSwitchState.StoryListToAvg;
			StoryRequest.CurrentAVG = model;
			YLAVGView.SwitchToAVG(model.StoryTownConfig.file_name);
		}
		else
		{
			Navigation.OpenViewAsync<DescriptionListView>(false, o =>
				{
					(o as DescriptionListView).SetDescription(TextConfig.Tr(10101025), model.StoryTownConfig.Condition.GetConditionDes());
				});
		}
	}
	public int OnCellCountGet(TableViewController table)
	{
		return mStroyModels.Count;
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
	/// <summary>
	/// Passes isEnd true for the last row, which hides that row's GroupTag in SetActStoryInfo.
	/// </summary>
	public void OnCellUpdate(TableViewController table, TableViewCell cell)
	{
		(cell as VELDEBEXStoryIcon).SetActStoryInfo(mStroyModels[cell.Index].StoryTownConfig, cell.Index + 1 == Count);
	}
}
