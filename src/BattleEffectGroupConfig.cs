/*
 * Holds one battle buff group id and its groups as raw JSON.
 */
using UnityEngine;
using LitJson;

public class BattleEffectGroupConfig : ConfigModel<BattleEffectGroupConfig>
{
	public int battle_buff_group_id;
	public JsonData groups;
}
