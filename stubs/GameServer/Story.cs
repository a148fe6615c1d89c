// Stand-in for the game's server: story progress (Story): the stories read, a role's story list, a story read to its end.
using LitJson;

public partial class GameServer
{
    /// <summary>Test view: whether the account of this name has read the story (a row of story or story_town).</summary>
    public bool HasRead(string username, int storyId)
    {
        lock (sync)
        {
            Account a = accounts[username];
            return a.RoleStories.Contains(storyId) || a.TownStories.Contains(storyId);
        }
    }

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

    /// <summary>{story: [story ids]}: the role's stories (role_id) the account has read; the role must be the account's.</summary>
    JsonData Story_StoryList(Call c)
    {
        Account a = c.User;
        int role = c.Int("role_id");
        if (!a.Roles.Exists(r => Num(r, "role_id") == role))
        {
            throw new GameError(Errors.BadRequest, "no such role: " + role);
        }
        JsonData read = Arr();
        foreach (int id in a.RoleStories)
        {
            if (Int(Row("story", "id", id), "role_id") == role)
            {
                read.Add(id);
            }
        }
        return Obj("story", read);
    }

    /// <summary>
    /// A story (story_id, a row of story or story_town) read to its end: marked read, its Reward given
    /// the first time ({changed} with the reward block; an empty block when read before).
    /// </summary>
    JsonData Story_StoryFinish(Call c)
    {
        Account a = c.User;
        int id = c.Int("story_id");
        JsonData role = Row("story", "id", id);
        JsonData town = role == null ? Row("story_town", "id", id) : null;
        if (role == null && town == null)
        {
            throw new GameError(Errors.BadRequest, "no such story: " + id);
        }
        ShopMark mark = Mark(a);
        JsonData block = Obj();
        if (role != null ? a.RoleStories.Add(id) : a.TownStories.Add(id))
        {
            ShopGive(a, Field(role ?? town, "Reward"), 1, block);
        }
        return Obj("changed", ShopChanged(a, mark, block));
    }
}
