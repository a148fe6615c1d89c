/*
 * Normal damage number: shows Value, with a trailing "!" on crits, styled by element restraint,
 * then subtracts Value from the unit's hp.
 */
using UnityEngine;

using TMPro;


///普通伤害文字
public class DamageNormalAnim : DamageAnim
{
    public TextMeshPro Text;

    public override void PlayDamage(BattleUnit unit)
    {
        Text.text = Value.ToString();
        if (IsCrit)
        {
            Text.text += "!";
        }

        Text.enableVertexGradient = true;
        VertexGradient gradient = new VertexGradient();
        // Restraint sets size and colour: favourable is larger (480) and red, unfavourable is
        // grey, and normal is yellow-orange.
        switch (Restraint)
        {
            case Com_DamageData.DamageUnit.ElementRestraint.Normal:
                Text.fontSize = 450;
                gradient.topLeft = gradient.topRight = new Color32(255, 233, 56, 255);
                gradient.bottomLeft = gradient.bottomRight = new Color32(197, 102, 7, 255);
                break;
            case Com_DamageData.DamageUnit.ElementRestraint.ToRestraint:
                Text.fontSize = 480;
                gradient.topLeft = gradient.topRight = new Color32(255, 53, 49, 255);
                gradient.bottomLeft = gradient.bottomRight = new Color32(208, 0, 54, 255);
                break;
            case Com_DamageData.DamageUnit.ElementRestraint.BeRestraint:
                Text.fontSize = 450;
                gradient.topLeft = gradient.topRight = new Color32(194, 194, 194, 255);
                gradient.bottomLeft = gradient.bottomRight = new Color32(100, 100, 100, 255);
                break;
        }

        Text.colorGradient = gradient;


        // Negated because Value holds the positive damage; ChangeHp clamps hp at 0 and sets Death.
        unit.ChangeHp(-Value);

    }
}
