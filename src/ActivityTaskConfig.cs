/*
 * Holds one activity task row: its prerequisite tasks, branch, time window, owning activity,
 * unlock condition, jump target and reward.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活动任务规则表
/// </summary>
public class ActivityTaskConfig : ConfigModel<ActivityTaskConfig>
{
	public int task_id;
	public List<int> PreTaskId;
	public int branch_id;
	public int start_time;
	public int end_time;
	public int activity_id;
	public int activity_son_id;
	
	//表格里没有的字段
	public int sort;
    public int tab_type;//1.日常活动，2.限时活动

    public Condition Condition;
	public JumpList Jump;
	public Reward Reward;

	public string title;
	public string des;

	public override void OnCheckLoadEnded()
	{
	
	}
}
