/*
 * Holds one row of battle animation settings, keyed by anim_id.
 */
using UnityEngine;

public class BattleAnimConfig : ConfigModel<BattleAnimConfig>
{
	public int anim_id;
	public int cut_in;
	public int entry;
	public int move;
	public int target;
	public int move_back;
	public int attack_range;
	public string src_path;
	public string spine_anim;
	public string remark;
}
