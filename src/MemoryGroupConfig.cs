/*
 * Holds one memory group row: name, remark, open-time fields, enabled flag, picture id, two costs,
 * and pool ids and ratios as raw JSON.
 */
using UnityEngine;
using LitJson;

public class MemoryGroupConfig : ConfigModel<MemoryGroupConfig>
{
    public int memory_group_id;
    public string memory_group_name;
    public string memory_group_remark;
    public int start_time;
    public int end_time;
    public JsonData hour;
    public JsonData weekday;
    public int enabled;
    public int pic;
    public Cost Cost;
    public Cost Cost1;
    public JsonData memory_group_pool_ids;
    public JsonData memory_group_ratio;
}
