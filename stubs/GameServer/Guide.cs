// Stand-in for the game's server: the tutorial (guide): a guide step reached.
using LitJson;

public partial class GameServer
{
    /// <summary>Test view: the account's step of that guide type (0 when not started).</summary>
    public int GuideStep(string username, int guideType)
    {
        lock (sync)
        {
            JsonData guide = accounts[username].Guide;
            return guide.ContainsKey(guideType.ToString()) ? Int(guide, guideType.ToString()) : 0;
        }
    }

    /// <summary>
    /// The guide step id (a guide row) is reached: it becomes the account's step of its guide_type
    /// (user_base.guide_force.guide_id {type: id}). Replies {}.
    /// </summary>
    JsonData guide_Trigger(Call c)
    {
        Account a = c.User;
        JsonData row = Row("guide", "guide_id", c.Int("id"));
        if (row == null)
        {
            throw new GameError(Errors.BadRequest, "no such guide: " + c["id"]);
        }
        a.Guide[Int(row, "guide_type").ToString()] = Int(row, "guide_id");
        return Obj();
    }
}
