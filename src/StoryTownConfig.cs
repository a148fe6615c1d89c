/// <summary>
/// A town story (main, town or activity story by type; type_son groups them, index orders them).
/// isOpened is set once the server's record shows the story reached. The tag remembers which
/// story list the player last looked at.
/// </summary>
public class StoryTownConfig : ConfigModel<StoryTownConfig>, IStoryConfig
{
    private static StoryTag tag = StoryTag.MainStory;

    public int id;
    public string name;
    public int type;
    public int type_son;
    public int index;
    public int gallery_story;
    public string file_name;
    public Condition Condition = new Condition();
    public Reward Reward = new Reward();
    public Cost Cost = new Cost();
    public bool isOpened;

    public static void SetTag(StoryTag value)
    {
        tag = value;
    }

    public static StoryTag GetTag()
    {
        return tag;
    }

    public int get_id()
    {
        return id;
    }

    public int get_role_id()
    {
        return 0;
    }

    public string GetConditionTip()
    {
        return Condition.GetConditionDes();
    }

    public bool CanEnter()
    {
        return Condition.CanEnter();
    }

    public string get_file_name()
    {
        return file_name;
    }

    public string get_name()
    {
        return name;
    }

    public Reward get_reward()
    {
        return Reward;
    }

    public Cost get_cost()
    {
        return Cost;
    }

    public CommonAttribute get_attribute()
    {
        return null;
    }

    public int get_step()
    {
        return index;
    }
}
