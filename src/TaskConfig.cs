/// <summary>
/// A mission (MissionModel's config): its id and what claiming it gives. The server also reads the
/// row's tab (type), refresh_type and Condition.
/// </summary>
public class TaskConfig : ConfigModel<TaskConfig>
{
    public int task_id;
    public Reward Reward;
}
