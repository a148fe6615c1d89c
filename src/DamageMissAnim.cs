/*
 * Miss text: sets size 450 and a yellow-to-orange vertical gradient, leaving the text itself as
 * the prefab has it, then passes Value to ChangeHp.
 */
using UnityEngine;

using TMPro;


///未命中，未生效文字。生效的为伤害文字。
public class DamageMissAnim : DamageAnim
{
    public TextMeshPro Text;

    public override void PlayDamage(BattleUnit unit)
    {
        Text.fontSize = 450;
        Text.enableVertexGradient = true;
        VertexGradient gradient = new VertexGradient();
        gradient.topLeft = gradient.topRight = new Color32(255, 233, 56, 255);
        gradient.topRight = gradient.topRight = new Color32(255, 233, 56, 255);
        gradient.bottomLeft = gradient.bottomRight = new Color32(197, 102, 7, 255);
        gradient.bottomRight = gradient.bottomRight = new Color32(197, 102, 7, 255);
        Text.colorGradient = gradient;



        // Value defaults to 0, and with 0 ChangeHp changes no hp but still refreshes the unit UI.
        unit.ChangeHp(Value);
        
    }
}
