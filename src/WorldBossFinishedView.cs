/*
 * Result screen shown after a world boss fight. Start finds the boss entity, derives the damage
 * dealt from its entry health and its remaining health, and shows the win or fail root depending
 * on whether the boss still has health. Name, level, element and health bar come from the boss's
 * enemy config. OK returns to the main scene with the state that marks a return from the boss
 * battle.
 */
using UnityEngine;
using UnityEngine.UI;
using BattleECS;

public class WorldBossFinishedView : ViewController
{
    public GameObject UserWinRoot;
    public GameObject UserFailRoot;

    public UIImage Element;
    public DBText BossNameLevel;
    public Text BossHp;
    public UIImage HpBar;
    public DBText SumDamage;

    public BattleEntity mEntity;

    void Start()
    {
        // 找到挑战的世界BOSS怪物
        mEntity = ECS.EntityManager.WorldBossEntity();
        if (mEntity == null)
        {
            return;
        }

        // 怪物的血量
        long leftHp = ECS.GetParam(mEntity, BuffType.hp);
        // Damage is entry health minus health left, so an entry of 1000 with 400 left gives 600.
        long damage = mEntity.Unit.entry_hp - leftHp;
        // 造成的最终伤害
        SumDamage.SetValues(damage);
        // A boss with health left counts as a failed attempt.
        if (leftHp > 0)
        {
            UserWinRoot.SetActiveEx(false);
            UserFailRoot.SetActiveEx(true);
        }
        else
        {
            UserWinRoot.SetActiveEx(true);
            UserFailRoot.SetActiveEx(false);
        }

        EnemyConfig eneyDefine = ConfigModel<EnemyConfig>.Get(mEntity.Info.config_id);

        //显示boss的元素属性，怪物名字，等级
        if (eneyDefine != null)
        {
            GameImageTool.SetElementIconAsync(Element, eneyDefine.Info.element);
            BossNameLevel.SetValues(eneyDefine.Info.enemy_name, eneyDefine.level);

            // 显示怪物血量
            BossHp.text = leftHp + "/" + eneyDefine.hp;
            double hpPercent = leftHp;
            double hpDefine = eneyDefine.hp;
            // Both values are converted to double before dividing, so the fraction is not cut to
            // zero by integer division.
            HpBar.rectTransform.anchorMax = new Vector2((float)(hpPercent / hpDefine), 1);
        }
    }

    public void OnOkClick()
    {
        // The switch state is set before the scene change.
        NavigateController.SwitchState = SceneSwitchState.WorldBossActivityToBattle;
        NavigateController.SwitchScene<MainScene>();
    }
}
