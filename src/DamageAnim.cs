/*
 * Base for floating damage text: subclasses fill PlayDamage, and OnAnimFinished destroys the
 * text's GameObject.
 */
using UnityEngine;


///伤害文字，避免取消后文字节点资源还在悬挂的问题
public class DamageAnim: MonoBehaviour
{
    public bool IsCrit = false;
    public long Value = 0;
    public Com_DamageData.DamageUnit.ElementRestraint Restraint;
    public void OnAnimFinished()
    {
        GameObject.Destroy(this.gameObject);
    }

    public virtual void PlayDamage(BattleUnit unit)
    {

    }
}
