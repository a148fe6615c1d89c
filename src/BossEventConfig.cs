/*
 * Holds one boss event: time limit, battle, enemy list as JSON, level growth and cap, background
 * picture, advantage elements and displayed reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossEventConfig : ConfigModel<BossEventConfig>
{
	public int boss_event_id;
	public int time_limit;
	public int battle_id;
	public LitJson.JsonData enemy_id;
	public int boss_id_increase;
	public int boss_max_lv;
	public string pic_name_bg;
	public List<int> AdvElement;
	public Reward RewardShow;
	public override void OnCheckLoadEnded()
	{

	}
}
