// Stand-in for the game's server: the story progress calls that entering the game makes (Story).
using LitJson;

public partial class GameServer
{
    /// <summary>{done: [story ids]}: the role stories (table story) the account has read.</summary>
    JsonData Story_RoleStoryView(Call c)
    {
        return Obj("done", Arr(c.User.RoleStories));
    }

    /// <summary>{done: [story ids]}: the town stories (table story_town) the account has read.</summary>
    JsonData Story_TownStoryRecord(Call c)
    {
        return Obj("done", Arr(c.User.TownStories));
    }
}
