/*
 * Groups battle wave rows by battle_id and then by wave number. Each row adds itself to
 * DataWithBattleId in OnCheckLoadEnded, and Reset empties that index. The static lookups read only
 * this index, so they find nothing until rows have registered. GetBattleConfig takes a zero-based
 * wave while the index stores the table's wave value.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class BattleConfig : ConfigModel<BattleConfig>
{
	public int wave_id;
	public int wave;
	public int warning;
	public string bgm;
	public int bg;
	public int battle_id;
	public JsonData enemy_ids;
	public int exit_text;
    /// <summary>
    /// Maps battle_id to (wave to row). A later row with the same battle_id and wave replaces the
    /// earlier one.
    /// </summary>
    public static Dictionary<int, Dictionary<int, BattleConfig>> DataWithBattleId = new Dictionary<int, Dictionary<int, BattleConfig>>();

    public static void Reset()
    {
        DataWithBattleId.Clear();
    }

    public override void OnCheckLoadEnded()
    {
        base.OnCheckLoadEnded();
        if (!DataWithBattleId.ContainsKey(battle_id))
        {
            DataWithBattleId[battle_id] = new Dictionary<int, BattleConfig>();
        }
        DataWithBattleId[battle_id][wave] = this;
    }

    /// <summary>
    /// Adds 1 to wave before the lookup, so wave 0 returns the row stored with wave 1. Either
    /// missing key logs an error and returns null.
    /// </summary>
    public static BattleConfig GetBattleConfig(int id,int wave)
    {
        if (!DataWithBattleId.ContainsKey(id))
        {
            Utils.LogError("BattleConfig汉塖id:" + id);
            return null;
        }
        if (!DataWithBattleId[id].ContainsKey(wave + 1))
        {
            Utils.LogError(id + "BattleConfig汉塖wave:" + (wave+1));
            return null;
        }
        return DataWithBattleId[id][wave + 1];
    }

    /// <summary>
    /// Collects the distinct EnemyConfig entries across every wave of the battle, skipping enemy id
    /// 0. Returns null when the battle_id is not indexed.
    /// </summary>
    public static List<EnemyConfig> GetEnemeyWithBattleId(int battle_id)
    {
        if (DataWithBattleId.ContainsKey(battle_id))
        {
            List<EnemyConfig> list = new List<EnemyConfig>();
            foreach (var pair in DataWithBattleId[battle_id])
            {
                var obj = pair.Value;
                var ids = obj.enemy_ids.ToArray();
                foreach (var jd in ids)
                {
                    if (jd.ToInt() == 0)
                    {
                        continue;
                    }
                    var eneyCfg = EnemyConfig.Get(jd.ToInt());
                    if (!list.Contains(eneyCfg))
                    {
                        list.Add(eneyCfg);
                    }
                }
            }
            return list;
        }
        return null;
    }

    /// <summary>
    /// An unknown battle_id throws KeyNotFoundException here instead of returning 0.
    /// </summary>
    public static int GetWaveCount(int battle_id)
    {
        return DataWithBattleId[battle_id].Count;
    }

	/// <summary>
	/// Loads the background prefab named by the resource row for bg under the given transform. The
	/// load callback does nothing.
	/// </summary>
	public void SetIcon(Transform Bg)
	{
		ResourcesConfig sc = ResourcesConfig.Get(bg);
		Loader.LoadPrefab(PathInfo.ImageBattleBgPath + sc.icon, Bg, (object ret) =>
		{
		});
	}

    


}
