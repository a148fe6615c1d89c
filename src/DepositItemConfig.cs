/*
 * Config row for one fragment item: its own id, name, owning event, a value, a string map from
 * level to event, and a story; the post-load hook is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DepositItemConfig : ConfigModel<DepositItemConfig>
{
    public int id;

    //自己的ID
    public int deposit_item_id;

    //回忆碎片的名称
    public string deposit_item_name;

    //所属事件ID
    public int deposit_event_id;

    public int deposit_value;

    //机体等级制定添加事件
    public Dictionary<string, string> DepositLv;

    public string deposit_story;

    public override void OnCheckLoadEnded()
    {        
    }
}
