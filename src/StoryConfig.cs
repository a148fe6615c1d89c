/// <summary>
/// A role's story: type 1 is the role's main line, others extra stories. step is its place in the
/// line; stories of one step are the choices of that step.
/// </summary>
public class StoryConfig : ConfigModel<StoryConfig>, IStoryConfig
{
    public int id;
    public int role_id;
    public string name;
    public int type;
    public int step;
    public string file_name;
    public Condition Condition = new Condition();
    public Reward Reward = new Reward();
    public Cost Cost = new Cost();
    public CommonAttribute Attribute = new CommonAttribute();

    public int get_id()
    {
        return id;
    }

    public int get_role_id()
    {
        return role_id;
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
        return Attribute;
    }

    public int get_step()
    {
        return step;
    }
}
