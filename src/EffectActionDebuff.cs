/*
 * After the delay, passes itself to the starting object's OnEffectPlayDebuff hook.
 */
using UnityEngine;

public class EffectActionDebuff : EffectAction
{
    public override void OnPlayBegan()
    {
        SendObject.OnEffectPlayDebuff(this);
    }
}
