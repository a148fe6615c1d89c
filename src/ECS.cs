global using BattleECS;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace BattleECS
{
    /// <summary>
    /// The battle world: its entities, systems, state and the scene objects of BattleScene. One battle
    /// at a time; Init builds it from BattleJson (the begin-fight reply).
    /// </summary>
    public static class ECS
    {
        /// <summary>The begin-fight reply: battle_id, user_roles, trumps, enemy_group, reward.</summary>
        public static JsonData BattleJson;

        public static EntityManager EntityManager = new EntityManager();

        public static System_Preload Preload;
        public static System_Trump Trump;
        public static System_Role Role;
        public static System_Enemy Enemy;
        public static System_SubSkill SubSkill;
        public static System_Skill Skill;
        public static System_SkillTrigger SkillTrigger;
        public static System_Buff Buff;
        public static System_Damage Damage;
        public static System_Target Target;
        public static System_Position Position;
        public static System_Action Action;
        public static System_UI UISystem;
        public static System_Reward RewardSystem;
        public static System_Progress Progress = new System_Progress();

        public static Com_RewardData Reward = new Com_RewardData();
        public static Com_StageData Stage = new Com_StageData();
        public static Com_PublicStatus PublicStatus = new Com_PublicStatus();
        public static Com_Winner Winner = new Com_Winner();
        public static bool Paused = true;
        public static int BattleId;

        public static BattleScreen Screen;
        public static BattleView View;
        public static BattleUIView UI;
        public static BattleCutIn CutIn;
        public static BattleEffectTrans EffectTrans;
        /// <summary>Parent of the battle's scene objects (the BattleScene root).</summary>
        public static Transform MainTrans;
        /// <summary>Inactive holder of preloaded effects; carries a do-nothing event receiver.</summary>
        public static Transform PreloadTrans;

        private static List<BattleECSSystem> systems = new List<BattleECSSystem>();

        /// <summary>
        /// Builds the world from BattleJson: trumps first (roles add their values), then roles (keys 1..n),
        /// then enemies, then the reward and its drops.
        /// </summary>
        public static void Init()
        {
            Clear();
            EntityManager = new EntityManager();
            EntityManager.StaticKey = 1;
            Reward = new Com_RewardData();
            Stage = new Com_StageData();
            PublicStatus = new Com_PublicStatus();
            Winner = new Com_Winner();
            Paused = true;
            Com_Skill.IsDeathed = false;

            Preload = new System_Preload();
            Target = new System_Target();
            SkillTrigger = new System_SkillTrigger();
            Skill = new System_Skill();
            Buff = new System_Buff();
            Damage = new System_Damage();
            Trump = new System_Trump();
            Role = new System_Role();
            Enemy = new System_Enemy();
            SubSkill = new System_SubSkill();
            Position = new System_Position();
            Action = new System_Action();
            UISystem = new System_UI();
            RewardSystem = new System_Reward();
            systems = new List<BattleECSSystem> { Preload, Trump, Role, Enemy, SubSkill, Buff, Position, Action, UISystem, RewardSystem };

            JsonData json = BattleJson;
            BattleId = json["battle_id"].ToInt();
            Trump.InitWithData(json);
            Role.InitWithData(json);
            Enemy.InitWithData(json);
            RewardSystem.InitWithData(json);
            // System_Unit.InitAfterData handles roles and enemies at once, so only one of the two runs it.
            Role.InitAfterData();
            SubSkill.InitAfterData();
            RewardSystem.InitAfterData();
            Stage.waveCount = EntityManager.enemys.Count;
            Stage.currentBattleConfig = BattleConfig.GetBattleConfig(BattleId, 0);
        }

        /// <summary>One battle frame: the systems that act over time, in order.</summary>
        public static void Update()
        {
            Preload.Update();
            if (Paused || GameOption.BattlePause)
            {
                return;
            }
            Action.Update();
            Buff.Update();
            Position.Update();
            Progress.Update();
        }

        public static void Clear()
        {
            foreach (var system in systems)
            {
                system.Clear();
            }
        }

        /// <summary>The entity's own value plus what its buffs add.</summary>
        public static long GetParam(BattleEntity entity, string name)
        {
            if (entity == null)
            {
                return 0;
            }
            long v = entity.Unit != null ? entity.Unit.values[name] : 0;
            if (entity.Add != null)
            {
                v += entity.Add.values[name];
            }
            return v;
        }

        public static long GetParam(BattleEntity entity, BuffType type)
        {
            return GetParam(entity, type.ToString());
        }

        /// <summary>GetParam of the value raised by its "_rate" (thousandths): attack 1000 with attack_rate 200 gives 1200.</summary>
        public static int GetParamRate(BattleEntity entity, BuffType type)
        {
            long v = GetParam(entity, type);
            long rate = GetParam(entity, type + "_rate");
            return (int)(v * (1 + rate / 1000f));
        }

        /// <summary>
        /// Plays the effect prefab "Effects/path" as a timeline of sender (the attacker's event receiver),
        /// carrying damage (the hits and buffs it applies) and anim (its battle_anim row).
        /// </summary>
        public static EffectTimeline PlayEffect(string path, ActionEventSendObject sender, Com_DamageData damage = null, BattleAnimConfig anim = null)
        {
            Transform parent = Screen != null ? Screen.transform : PreloadTrans;
            GameObject go = Loader.GetViewPrefab("Effects/" + path, parent);
            EffectTimeline timeline = go.GetOrAddComponent<EffectTimeline>();
            timeline.发起方 = sender;
            timeline.DamageData = damage;
            timeline.BattleAnim = anim;
            if (sender != null)
            {
                go.transform.localPosition = sender.transform.localPosition;
            }
            return timeline;
        }

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            return Progress.Runner.StartCoroutine(routine);
        }
    }
}
