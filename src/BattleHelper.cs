/// <summary>
/// Starts battles: the kind of battle, the repeat mode of quest battles, and the switch to
/// BattleScene once the begin-fight reply has put the battle data in ECS.BattleJson.
/// </summary>
public static class BattleHelper
{
    public enum BattleType
    {
        QuestBattle,
        EncounterBattle,
        MultyBossBattle,
        BossActivityBattle,
        WorldBossActBattle,
    }

    public static BattleType Type = BattleType.QuestBattle;
    /// <summary>Battles left in repeat mode; -1 when repeat mode is off.</summary>
    public static int RepeatBattle = -1;
    /// <summary>Set to end repeat mode after the battle under way.</summary>
    public static bool NextRepeatStop;
    /// <summary>The rewards summed over the battles of a repeat run.</summary>
    public static Com_RewardData RepeatBattleReward;
    /// <summary>The boss of a boss battle, with its shared hp.</summary>
    public static BossModel CurrentBoss;

    public static void JumpBattle()
    {
        Jump(SceneSwitchState.QuestToBattle);
    }

    public static void JumpBattleByEncounter()
    {
        Jump(SceneSwitchState.EncounterToBattle);
    }

    public static void JumpBattleByMultyBoss()
    {
        Jump(SceneSwitchState.MultyBossToBattle);
    }

    public static void JumpBattleByBossActivity()
    {
        Jump(SceneSwitchState.BossActivityToBattle);
    }

    public static void JumpBattleByWorldBossActivity()
    {
        Jump(SceneSwitchState.WorldBossActivityToBattle);
    }

    private static void Jump(SceneSwitchState state)
    {
        // Rewards add up over a repeat run only (System_Reward); any other battle starts from none.
        if (RepeatBattle < 0)
        {
            RepeatBattleReward = null;
        }
        NavigateController.SwitchState = state;
        NavigateController.SwitchScene<BattleScene>(true);
    }
}
