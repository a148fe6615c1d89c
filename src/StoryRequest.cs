using LitJson;

/// <summary>
/// Story progress requests. Each record lists the ids of the stories read ("done"); a town story
/// read is reached too. The views answer in their "__Story_..." handlers.
/// </summary>
public class StoryRequest : Request
{
    /// <summary>
    /// The story the player is entering (set before switching to the AVG scene).
    /// </summary>
    public static StoryModel CurrentAVG;

    public static void GetAllRoleStories(Callback cb)
    {
        Post("Story/RoleStoryView", null, (JsonData json) =>
        {
            MarkDone(Field(json, "done"), false);
            if (cb != null)
            {
                cb();
            }
        });
    }

    public static void GetAllTownStories(Callback cb)
    {
        Post("Story/TownStoryRecord", null, (JsonData json) =>
        {
            MarkDone(Field(json, "done"), true);
            if (cb != null)
            {
                cb();
            }
        });
    }

    public static void GetRoleStoryList(string roleId)
    {
        PostData data = new PostData();
        data.Add("role_id", roleId);
        Post("Story/StoryList", data, null);
    }

    private static void MarkDone(JsonData ids, bool town)
    {
        for (int i = 0; ids != null && i < ids.Count; i++)
        {
            StoryModel story = StoryModel.Get(ids[i].ToInt());
            if (story != null)
            {
                story.State = StoryState.Done;
                if (town && story.StoryTownConfig != null)
                {
                    story.StoryTownConfig.isOpened = true;
                }
            }
        }
    }
}
