/*
 * Moves each effect that EffectActionTarget creates to a destination taken from 终点配置, then
 * destroys it. A coroutine turns the effect to face the destination and, unless the effect already
 * has a MovePath, builds a two-control path lasting 飞行时间.
 */
using System.Collections;
using UnityEngine;

public class EffectActionFlyItem : EffectActionTarget
{
	public TargetConfig 终点配置 = new TargetConfig();
	public float 飞行时间 = 0.5f;
    public float 抵达目标后延迟销毁时间;		

    protected override void OnCreateEffect(GameObject effect, ActionEventSendObject target, int idx)
	{
		StartCoroutine(MoveTo(effect, target ));
    }

	IEnumerator MoveTo(GameObject effect, ActionEventSendObject target)
	{
        if (SendObject == null)
        {
            yield break;
        }
        var pos = 终点配置.GetPos(Timeline, target);
        if (pos.x < transform.localPosition.x)
        {
            effect.transform.localEulerAngles = new Vector3(0, 180, 0);
        }

		var path = effect.GetComponent<MovePath>();
		if(path == null)
		{
            path = effect.AddComponent<MovePath>();
            path.Duration = 飞行时间;
            path.Controls.Add(new MovePath.MovePathContol());
            var con = new MovePath.MovePathContol();
            con.Control = pos - effect.transform.localPosition;
			con.Duration = path.Duration;
			path.Controls.Add(con);
			path.UpdateControlDuration();
		}

        // Example: 0.5 and 0.3 destroy the effect 0.8 scaled seconds later.
        yield return new WaitForSeconds(飞行时间+ 抵达目标后延迟销毁时间);
        Destroy(effect);
    }
}
