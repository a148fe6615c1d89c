/*
 * Holds the same columns as BattleAnimConfig except entry.
 */
using UnityEngine;

public class BattleAnimnewConfig : ConfigModel<BattleAnimnewConfig>
{
	public int anim_id;
	public int cut_in;
	public int move;
	public int target;
	public int move_back;
	public int attack_range;
	public string src_path;
	public string spine_anim;
	public string remark;
}
