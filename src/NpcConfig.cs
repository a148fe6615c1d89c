/*
 * Holds one NPC user row: id, level, name and trump support data as raw JSON.
 */
using UnityEngine;
using LitJson;

public class NpcConfig : ConfigModel<NpcConfig>
{
    public int user_id;
    public int lv;
    public string name;
    public JsonData trump_support;
}
