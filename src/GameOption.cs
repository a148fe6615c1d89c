using UnityEngine;

/// <summary>
/// The battle HUD's switches. Speed and pause act through Time.timeScale: level 1 runs the battle
/// twice as fast, pause stops it.
/// </summary>
public static class GameOption
{
    private static int speedLevel;
    private static bool pause;

    public static bool BattleAuto;
    public static int LastBattleSpeedLevel;

    public static int BattleSpeedLevel
    {
        get { return speedLevel; }
        set
        {
            speedLevel = value;
            Apply();
        }
    }

    public static bool BattlePause
    {
        get { return pause; }
        set
        {
            pause = value;
            Apply();
        }
    }

    private static void Apply()
    {
        Time.timeScale = pause ? 0 : speedLevel == 1 ? 2 : 1;
    }
}
