using System.Collections.Generic;

/// <summary>
/// The tasks of one tab of an activity.
/// </summary>
public class ActivityTaskTabModel
{
    public List<ActivityTaskModel> Tasks = new List<ActivityTaskModel>();
}
