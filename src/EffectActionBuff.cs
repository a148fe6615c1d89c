/*
 * After the delay, passes itself to the starting object's OnEffectPlayBuff hook.
 */
using UnityEngine;

public class EffectActionBuff : EffectAction
{
    public override void OnPlayBegan()
    {
        SendObject.OnEffectPlayBuff(this);
    }
}
