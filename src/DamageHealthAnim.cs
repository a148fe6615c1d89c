/*
 * Heal number: writes Value in a green vertical gradient at size 450, then adds Value to the
 * unit's hp through ChangeHp, which ignores heals on dead units.
 */
using UnityEngine;

using TMPro;


///治疗伤害文字
public class DamageHealthAnim : DamageAnim
{
    public TextMeshPro Text;

    public override void PlayDamage(BattleUnit unit)
    {
        Text.text = Value.ToString();

        Text.enableVertexGradient = true;
        Text.fontSize = 450;
        VertexGradient gradient = new VertexGradient();
        gradient.topLeft = gradient.topRight = new Color32(188, 255, 56, 255);
        gradient.bottomLeft = gradient.bottomRight = new Color32(133, 197, 7, 255);
        Text.colorGradient = gradient;


        unit.ChangeHp(Value);

    }
}
