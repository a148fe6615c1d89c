/*
 * Holds one battle dialogue row tied to a wave and a condition.
 */
using UnityEngine;

public class BattleTalkConfig : ConfigModel<BattleTalkConfig>
{
	public int id;
	public int wave_id;
	public int type;
	public Condition Condition;
	public string event_path;
}
