using System.Collections.Generic;

/// <summary>
/// The battle's entities: the player's roles by key, the enemies one dictionary per wave, the trumps
/// (slots 0 and 1 are the two main trumps, maybe null), and the units on the field now.
/// </summary>
public class EntityManager
{
    /// <summary>Next entity key; reset to 1 for each battle so the roles get keys 1, 2, ...</summary>
    public static int StaticKey = 1;

    public Dictionary<int, BattleEntity> users = new Dictionary<int, BattleEntity>();
    public List<Dictionary<int, BattleEntity>> enemys = new List<Dictionary<int, BattleEntity>>();
    public List<BattleEntity> trumps = new List<BattleEntity>();
    public List<BattleEntity> activeEntitys = new List<BattleEntity>();

    public BattleEntity BossEntity()
    {
        foreach (var wave in enemys)
        {
            foreach (var pair in wave)
            {
                var type = pair.Value.Type.type;
                if (type == Com_TypeData.Com_EntityType.boss || type == Com_TypeData.Com_EntityType.multyboss)
                {
                    return pair.Value;
                }
            }
        }
        return null;
    }

    /// <summary>The world boss is the boss of the last wave, or its first enemy when none is a boss.</summary>
    public BattleEntity WorldBossEntity()
    {
        var boss = BossEntity();
        if (boss != null || enemys.Count == 0)
        {
            return boss;
        }
        foreach (var pair in enemys[enemys.Count - 1])
        {
            return pair.Value;
        }
        return null;
    }

    /// <summary>The living units on the field that are attacking target.</summary>
    public List<BattleEntity> GetSrcWithTarget(BattleEntity target)
    {
        var list = new List<BattleEntity>();
        foreach (var entity in activeEntitys)
        {
            if (entity.Target != null && entity.Target.target == target && !entity.IsDead)
            {
                list.Add(entity);
            }
        }
        return list;
    }
}
