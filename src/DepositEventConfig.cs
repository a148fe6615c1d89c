/*
 * Config row that ties a deposit id to an event id and a story string; its post-load hook is
 * empty.
 */
using UnityEngine;

public class DepositEventConfig : ConfigModel<DepositEventConfig>
{
    public int deposit_id;
    //事件ID
    public int event_id;

    public string deposit_story;

    public override void OnCheckLoadEnded()
    {     
    }
}
