/*
 * Holds one boss row tied to a map event, with damage and time values and rewards for success,
 * damage and failure.
 */
using UnityEngine;

public class MultipleBossConfig : ConfigModel<MultipleBossConfig>
{
    public int map_event_id;

    public EnemyConfig Boss
    {
        get
        {
            // Looked up from enemy_id on each access, not cached.
            return EnemyConfig.Get(this.enemy_id);
        }
    }

    public int boss_damage;

    public int boss_time;

    public Reward SuccessReward;
    public Reward DamageReward;
    public Reward FailReward;
    public int enemy_id;
    public Condition ShowInPaging;
}
