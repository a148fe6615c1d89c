/*
 * Turns one task entry from server JSON into a MissionModel. updateSimple reads the config id, tab
 * type and refresh type, and updateExtra reads the finish flag and the progress and target arrays.
 * GetModel builds an instance through Create, keyed on the "task_id" field.
 */
using System.Collections.Generic;
using LitJson;

public class MissionModel:UserModel<MissionModel, TaskConfig>
{
    public override void updateSimple(LitJson.JsonData json)
	{
		// int.Parse throws FormatException when id is not an integer string, so a malformed id
		// stops parsing before the base class runs.
		config_id = int.Parse(id);
        base.updateSimple(json);
        tab_type = json["type"].ToInt();
        refresh_type = (MissionRefreshType)json["refresh_type"].ToInt();
	}

    public override void updateExtra(JsonData json)
    {
        base.updateExtra(json);
        // Any positive value counts as finished; zero or a negative value does not.
        finish = json["finish"].ToInt() > 0;
        schedule = GetIntArray(json["schedule"]);
        total = GetIntArray(json["total"]);
    }

    /// <summary>
    /// Returns null for a null node and for an empty array, so schedule and total can be null and
    /// readers must check them. For example, [3, 5] becomes {3, 5}.
    /// </summary>
    int[] GetIntArray(JsonData data)
    {
        if (data == null) return null;
        IList<JsonData> array = data.ToArray();
        int len = array.Count;
        if (len < 1) return null;
        int[] list = new int[array.Count];
        for (int i = 0; i < len; i++)
        {
            list[i] = array[i].ToInt();
        }
        array.Clear();
        array = null;
        return list;
    }

	public static MissionModel GetModel(JsonData data)
    {
        return Create(data, "task_id");
    }

    public int tab_type;
    public MissionRefreshType refresh_type;
    public bool finish;

    /// <summary>
    /// 任务进度
    /// </summary>
    public int[] schedule;
    /// <summary>
    /// 任务目标
    /// </summary>
    public int[] total;

    public int EndTime;
}
