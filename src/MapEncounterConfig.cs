/*
 * Holds one encounter row tied to a map by map_id: position, trigger counts and limits, weight,
 * rarity flag, battle, enemy level and waves, cost, reward and scripts.
 */
using UnityEngine;
using LitJson;

public class MapEncounterConfig : ConfigModel<MapEncounterConfig>
{
    public int id;
    public int map_id;
    public string name;
    public string description;
    public JsonData position;
    public int times;
    public int time_limit;
    public int times_limit;
    public CommonAttribute Attribute;
    public Reward Reward;
    public int weight;
    public int is_rare;
    public int battle_id;
    public string pic_name_bg;
    public string pic_name_fg;
    public Cost Cost;
    public int enemy_level;
    public int enemy_wave;
    public string script_begin;
    public string script_after;

    /// <summary>
    /// Left empty, so the base post-load step does not run for this type.
    /// </summary>
    public override void OnCheckLoadEnded()
    {
    }
}
