/*
 * Keeps EffectActionTarget's behaviour as it is; Start only calls the base.
 */
using UnityEngine;

public class EffectActionBuffWithId : EffectActionTarget
{
    protected override void Start()
    {
        base.Start();
    }
}
