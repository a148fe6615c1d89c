/*
 * Finds the reward row for a boss event whose level band contains a given level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 奖励表，奖励逻辑：先属性后奖励（数值和固定道具）
/// </summary>
public class BossEventRewardConfig : ConfigModel<BossEventRewardConfig>
{
	public int id;
	public int boss_event_id;
	public List<int> LevelRange;
	public Cost Cost;
	public CommonAttribute Attribute;
	public Reward Reward;
	public string script_begin;
	public string script_after;
	
	/// <summary>
	/// Both bounds are inclusive. With LevelRange [1, 10], level 10 matches and 11 does not. The
	/// first matching row in dictionary order wins, and LevelRange needs at least two entries.
	/// </summary>
	public static BossEventRewardConfig GetConfigByEventId(int boss_event_id, int level)
	{
		foreach (var conf in BossEventRewardConfig.Datas.Values)
		{
			if (conf.boss_event_id == boss_event_id &&
				level >= conf.LevelRange[0] && level <= conf.LevelRange[1])
			{
				return conf;
			}
		}
		
		return null;
	}
}
