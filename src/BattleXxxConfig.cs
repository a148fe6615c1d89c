/*
 * Holds a battle id with its isloop flag and time value.
 */
using UnityEngine;
using LitJson;

public class BattleXxxConfig : ConfigModel<BattleXxxConfig>
{
	public int battle_id;
	public int isloop;
	public int time;
}
