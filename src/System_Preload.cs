/*
 * Loads battle assets ahead of use, parking each loaded object deactivated under ECS.PreloadTrans.
 * Preload requests the damage number prefab, the entity's normal attack effect for type values
 * below 4, and every skill effect. For each skill effect it also instantiates the effect objects
 * referenced by its EffectActionTarget children, then requests the Buff atlas. Update drains the
 * static RealPreloads queue one path per call, with EffectAction.Preloading set around the effect
 * it plays.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class System_Preload : BattleECSSystem
{
    public System_Preload()
    {
    }

    private static Callback_Object cdm;
    private static Callback_Object cdn;

    // 预加载资源
    public void Preload(BattleEntity entity)
    {
        if (entity == null)
            return;
        //预加载资源不实际执行效果
        EffectAction.Preloading = true;
        EffectTimeline etl = null;

        // 加载伤害量资源
        Utils.Log("预加载 DamageNormalAnim");
        Loader.LoadPrefab("Prefabs/Battle/Unit/DamageNormalAnim", ECS.PreloadTrans,
            ret => { (ret as GameObject).SetActiveEx(false); });
        // 加载所有进攻特效
        if ((int)entity.Type.type < 4)
        {
            Utils.Log("预加载 " + entity.AttackAnim.Anim.src_path);
            Loader.LoadPrefab("Effects/" + entity.AttackAnim.Anim.src_path, ECS.PreloadTrans,
                ret => { (ret as GameObject).SetActiveEx(false); });
        }

        // 加载所有技能特效
        foreach (var pair in entity.Skills)
        {
            List<Com_Skill> list = pair.Value;
            foreach (var skill in list)
            {
                // A skill without an animation is logged as an error and skipped, so the remaining
                // skills still load.
                if (skill.skillAnim == null || skill.skillAnim.Anim == null)
                {
                    Utils.LogError(skill.config.skill_id + "未配置Anim");
                    continue;
                }

                Utils.Log("预加载 " + skill.skillAnim.Anim.src_path);
                Loader.LoadPrefab("Effects/" + skill.skillAnim.Anim.src_path, ECS.PreloadTrans,
                    ret =>
                    {
                        var go = ret as GameObject;
                        go.SetActiveEx(false);
                        var targets = go.GetComponentsInChildren<EffectActionTarget>();
                        foreach (var target in targets)
                        {
                            var action = GameObject.Instantiate(target.特效, ECS.PreloadTrans);
                            action.SetActiveEx(false);
                        }
                    });
            }
        }

        Utils.Log("预加载 Buff");
        AssetsLoadMgr.I.PreLoad("Atlas/Buff");

        EffectAction.Preloading = false;
    }

    /// <summary>
    /// Paths added here are preloaded on later frames, one per Update, oldest first.
    /// </summary>
    public static LinkedList<string> RealPreloads = new LinkedList<string>();
    public override void Update()
    {
        if (RealPreloads.Count > 0)
        {
            EffectAction.Preloading = true;
            string effectPath = RealPreloads.First.Value;
            RealPreloads.RemoveFirst();
            EffectAction.Preloading = true;
            var etl = ECS.PlayEffect(effectPath, ECS.PreloadTrans.GetComponent<ActionEventSendObject>());
            etl.Preload();
            EffectAction.Preloading = false;
        }
    }
}
