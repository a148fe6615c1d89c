// Stand-in for the game's server: the tutorial (guide): a guide step reached.
using LitJson;

public partial class GameServer
{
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
