/// <summary>
/// A mission (MissionModel's config); no code reads more than its id.
/// </summary>
public class TaskConfig : ConfigModel<TaskConfig>
{
    public int task_id;
}
