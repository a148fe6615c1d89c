using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A battle entity: a bag of components (role, enemy, boss or trump). Which components are set
/// depends on the kind: trumps have no Spine, Position, Status or Key.
/// </summary>
public class BattleEntity
{
    public Com_KeyData Key;
    public Com_TypeData Type;
    public Com_TeamData Team;
    public Com_Status Status;
    public Com_Target Target;
    public Com_Transform Position;
    public Com_SkillTriggerValue SkillTriggerValue;
    public Com_InfoData Info;
    public Com_SpineData Spine;
    public Com_AnimData AttackAnim;
    public Com_Mode Mood;
    public Com_AddData Add;
    public Com_UI UI;
    public Com_UnitData Unit;
    public Com_DropItem Drop;
    public Com_RoleReward Reward;
    public Com_Statistics Statistics = new Com_Statistics();
    public Dictionary<Com_SkillTrigger.SkillActivityType, List<Com_Skill>> Skills = new Dictionary<Com_SkillTrigger.SkillActivityType, List<Com_Skill>>();
    public List<SubSkillConfig> SubSkills = new List<SubSkillConfig>();
    public List<Com_BuffData> Buffs = new List<Com_BuffData>();
    /// <summary>Effect timelines this entity is playing now.</summary>
    public List<EffectTimeline> Timelines = new List<EffectTimeline>();
    /// <summary>Event receiver of a trump (it has no BattleUnit).</summary>
    public TrumpUnit TrumpUnit;

    /// <summary>The object that receives effect events for this entity.</summary>
    public ActionEventSendObject Sender
    {
        get { return Spine != null && Spine.Unit != null ? (ActionEventSendObject)Spine.Unit : TrumpUnit; }
    }

    public bool IsDead
    {
        get { return Status != null && Status.action == Com_Status.Action.Death; }
    }
}

/// <summary>
/// Named battle values (BuffType names, or free names such as "immunity_tag_3"); a missing name
/// reads 0.
/// </summary>
public class BattleValues
{
    public Dictionary<string, long> values = new Dictionary<string, long>();

    public long this[string name]
    {
        get { long v; return values.TryGetValue(name, out v) ? v : 0; }
        set { values[name] = value; }
    }

    public long this[BuffType type]
    {
        get { return this[type.ToString()]; }
        set { this[type.ToString()] = value; }
    }
}

public class Com_KeyData
{
    public int key;
}

public class Com_TypeData
{
    /// <summary>Below trump: units on the field (they attack, move, can be stopped or miss).</summary>
    public enum Com_EntityType
    {
        user_role,
        enemy,
        boss,
        multyboss,
        trump,
        trump2,
    }

    public Com_EntityType type;
}

public class Com_UnitType
{
    public static class UnitType
    {
        /// <summary>From this kind on, a cut-in is the boss cut-in.</summary>
        public const Com_TypeData.Com_EntityType Boss = Com_TypeData.Com_EntityType.boss;
    }
}

public class Com_TeamData
{
    /// <summary>0 the player's side, 1 the enemies.</summary>
    public int team;
}

public class Com_Status
{
    public enum Action
    {
        Free,
        Move,
        Attack,
        Skill,
        Death,
    }

    public BattleEntity entity;
    public Action action;
}

public class Com_Target
{
    /// <summary>The entity this one is attacking now.</summary>
    public BattleEntity target;
}

public class Com_Transform
{
    public int posIndex;
    /// <summary>Position on the battle screen (local to BattleScreen).</summary>
    public Vector3 position;
}

public class Com_SkillTriggerValue
{
    public int attackCount;
    public int attackOnceCount;
    public int hitCount;
}

public class Com_InfoData
{
    public int id;
    public int config_id;
    public string name;
    public int level;
    public int star;
    public int broke;
    public int rarity;
    public int element;
    public float entry_delay;
    public float boss_entry;
    public bool entry;
}

public class Com_SpineData
{
    public string path;
    public string skin;
    public BattleUnit Unit;
}

public class Com_AnimData
{
    public BattleAnimConfig Anim;
    /// <summary>Seconds until the next plain attack.</summary>
    public float attackCD;
}

public class Com_Mode
{
    public int mood;
}

public class Com_AddData
{
    /// <summary>What buffs add on top of the unit's own values.</summary>
    public BattleValues values = new BattleValues();
}

public class Com_UnitData
{
    public BattleValues values = new BattleValues();
    public long hp_max;
    /// <summary>Hp at the start of the fight (a shared boss starts at its remaining hp).</summary>
    public long entry_hp;
    public int attackRange;
    public int boundsWidth;
}

public class Com_UI
{
    public BattleUnitHp HpBar;
    public BattleUnitInfoUI InfoUI;
}

public class Com_DropItem
{
    public List<CRUnit> items = new List<CRUnit>();
    public int gold;
    public int soul;
}

public class Com_RoleReward
{
    public int oldlevel;
    public int oldexp;
    public int oldlove;
}

public class Com_Statistics
{
    public long attack;
    public long hurt;
    public long heal;
}

public class Com_RewardData
{
    public int oldexp;
    public int oldlevel;
    public int gold;
    public int soul;
    public List<CRUnit> items = new List<CRUnit>();
    /// <summary>Each role's level, exp and love before the battle, by role id.</summary>
    public Dictionary<int, Com_RoleReward> roles = new Dictionary<int, Com_RoleReward>();
}

public class Com_PublicStatus
{
    public enum Type
    {
        /// <summary>Loading, entering, or between waves: nothing acts.</summary>
        None,
        /// <summary>The battle runs.</summary>
        Wait,
        /// <summary>A skill's cut-in plays: only that skill's effect runs.</summary>
        Cutin,
        End,
    }

    public Type status;
}

public class Com_Winner
{
    public enum Status
    {
        None,
        Win,
        Lose,
    }

    public Status status;
}

/// <summary>
/// The running stage: the wave's battle row, the countdown and who hit last.
/// </summary>
public class Com_StageData
{
    public BattleConfig currentBattleConfig;
    public int wave;
    public int waveCount;
    public float battleTimeDown;
    public BattleEntity lastDamage;
}

public class Com_SkillTrigger
{
    /// <summary>Higher values win when several skills of one entity are ready at once.</summary>
    public enum SkillActivityType
    {
        none,
        attack_times,
        attack_times_once,
        hit_times,
        hp_small_once_rate,
        first_death,
    }

    public SkillActivityType type;
    public int value;
}

public class Com_Skill
{
    public enum SkillType
    {
        Damage,
        Health,
        Buff,
    }

    /// <summary>Set once a role of the player's side has died (first_death skills).</summary>
    public static bool IsDeathed;

    public SkillConfig config;
    public SkillType type;
    public float rate;
    public Com_TargetRange targeter;
    public Com_TargetRange actor;
    public Com_SkillTrigger trigger;
    public List<SkillEffectConfig> targetBuffs = new List<SkillEffectConfig>();
    public List<SkillEffectConfig> actorBuffs = new List<SkillEffectConfig>();
    public Com_AnimData skillAnim;
    public bool IsWaitDone;
    public int playedCount;
    public bool isTrumpSkill;
}

/// <summary>
/// Who a skill or passive reaches, from a "kind:side" text: kind 0 self, 1 the nearest, 2 one at
/// random, 3 all, 4 the one with the lowest hp share; side 1 the other team, else the owner's team.
/// </summary>
public class Com_TargetRange
{
    public enum RangeType
    {
        Self,
        Near,
        Random,
        All,
        LowHp,
    }

    public RangeType range;
    public bool enemy;
}

public class Com_BuffData
{
    public int buff_id;
    public string name;
    public string info;
    /// <summary>0/1 debuffs, 2 buffs, 3 instant.</summary>
    public int type;
    public bool issubskill;
    public Condition cond;
    public bool infiniteTime;
    public float duration;
    public float interval;
    public float time;
    public bool isclear;
    public bool isshow;
    public bool relieve_enabled;
    public bool is_boss_resist;
    public bool actived;
    public ResourcesConfig resConfig;
    public int anime_player;
    public int anime_target;
    public string buffeffect_add;
    public string buffeffect_running;
    public string buff_effect_remove;
    public string buffeffect_trigger;
    public string buff_anime = string.Empty;
    public GameObject buffeffect_running_object;
    public BattleEntity src;
    public BattleEntity target;
    /// <summary>Target whose cut-in this debuff waits for.</summary>
    public BattleEntity waitCutin;
    public BattleValues property = new BattleValues();

    /// <summary>The buff's tag (its "tag" value), if it has one.</summary>
    public List<string> tags
    {
        get
        {
            var list = new List<string>();
            if (property[BuffType.tag] != 0)
            {
                list.Add(property[BuffType.tag].ToString());
            }
            return list;
        }
    }
}

public class Com_DamageData
{
    public class DamageUnit
    {
        public enum DamageType
        {
            None,
            Damage,
            Crit,
            Dot,
            Miss,
            Immunity,
            Heal,
            Sum,
            Absorbed,
            Reflect,
            Shield,
        }

        public enum ElementRestraint
        {
            Normal,
            ToRestraint,
            BeRestraint,
        }

        public DamageType type;
        public float value;
        public long realDamage;
        public ElementRestraint restraint;
        public bool damageFinished;
        public string log = string.Empty;
    }

    public bool is_stop;
    public Dictionary<BattleEntity, DamageUnit> targets = new Dictionary<BattleEntity, DamageUnit>();
    public Dictionary<BattleEntity, List<SkillEffectConfig>> buffs = new Dictionary<BattleEntity, List<SkillEffectConfig>>();
}
