/// <summary>
/// Role stories (story table) as the conditions and roles ask about them.
/// </summary>
public static class RoleStoryHelper
{
    /// <summary>
    /// The role story of that story id, or null.
    /// </summary>
    public static StoryModel GetRoleStory(int id)
    {
        StoryModel model = StoryModel.Get(id);
        return model != null && model.StoryRoleConfig != null ? model : null;
    }

    /// <summary>
    /// Whether every step of the role's main story line has been read.
    /// </summary>
    public static bool IsRoleStoryFinished(string roleId)
    {
        StoryModel.RoleStory story = StoryModel.GetRoleStory(roleId.ToInt());
        return story.StoryLines.Count > 0 && story.Current == null && !story.StoryByStep.ContainsKey(story.StoryLines.Count + 1);
    }
}
