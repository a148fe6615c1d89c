/*
 * Base for timed effect steps. Start finds the EffectTimeline on the same object and takes the
 * ActionEventSendObject from the timeline's 发起方 when one is set. It then calls OnPlayBegan after
 * 延迟时间 seconds.
 */
using UnityEngine;

public class EffectAction : MonoBehaviour
{
    public enum TriggerType
    {
        无触发,
    }

    public float 延迟时间;

	[HideInInspector]
	public EffectTimeline Timeline;
    [HideInInspector]
    public ActionEventSendObject SendObject;

    public TargetConfig 生成坐标配置 = new TargetConfig();
    public static bool Preloading = false;

    protected virtual void Start()
    {
        Timeline = GetComponent<EffectTimeline>();
        if (Timeline.发起方 != null)
        {
            SendObject = Timeline.发起方.GetComponent<ActionEventSendObject>();
        }
        Invoke("OnPlayBegan", 延迟时间);
    }

    public virtual void OnPlayBegan()
    {
    }
}
