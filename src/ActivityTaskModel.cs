using LitJson;

/// <summary>
/// An activity's task (an activity_task row) and whether it is done: entry {task_id, act_id,
/// type (its tab in the activity), finish}.
/// </summary>
public class ActivityTaskModel
{
    public int task_id;
    public int tab_type;
    public bool finish;
    public ActivityTaskConfig Config;

    public static ActivityTaskModel FromJson(JsonData json)
    {
        ActivityTaskModel model = new ActivityTaskModel();
        model.task_id = json["task_id"].ToInt();
        JsonData value;
        if ((value = JsonField.Get(json, "type")) != null) model.tab_type = value.ToInt();
        if ((value = JsonField.Get(json, "finish")) != null) model.finish = value.ToInt() > 0;
        model.Config = ConfigModel<ActivityTaskConfig>.Get(model.task_id, true);
        return model;
    }
}
