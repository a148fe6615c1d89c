// Stand-in for the game's server: the books (Gallery): what the account has unlocked, per book tab, and a role's voices.
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>
    /// {gallery: {data: [unlocked ids], from: 1}, new: [], gallery_ex: null, new_ex: null} for the book
    /// tab type (BookTabType): role ids, building ids, trump ids, explored map event ids (monsters and
    /// explore stories), read town story ids (main 5, town 11), owned role ids (role stories), memory
    /// main ids, item ids; the activity tab (30) has no activity, an empty object.
    /// </summary>
    JsonData Gallery_get(Call c)
    {
        Account a = c.User;
        int type = c.Int("type");
        SortedSet<long> ids = new SortedSet<long>();
        switch (type)
        {
            case 1:
            case 6:
                a.Roles.ForEach(r => ids.Add(Num(r, "role_id")));
                break;
            case 2:
            case 26:
            case 27:
                a.Builds.ForEach(b => ids.Add(Num(b, "build_id")));
                break;
            case 3:
                a.Trumps.ForEach(t => ids.Add(Num(t, "trump_id")));
                break;
            case 4:
            case 9:
            case 10:
                foreach (KeyValuePair<int, int> e in a.Events)
                {
                    if (e.Value > 0) ids.Add(e.Key);
                }
                break;
            case 5:
            case 11:
                foreach (int id in a.TownStories)
                {
                    if (Int(Row("story_town", "id", id), "type") == (type == 5 ? 2 : 1)) ids.Add(id);
                }
                break;
            case 14:
                a.Memories.ForEach(m => ids.Add(Num(Row("memory", "memory_id", Num(m, "memory_id")), "main_id")));
                break;
            case 21:
            case 23:
            case 24:
            case 25:
                foreach (KeyValuePair<int, long> item in a.Items)
                {
                    if (item.Value > 0) ids.Add(item.Key);
                }
                break;
            case 30:
                return Obj("gallery", Obj("data", Obj(), "from", 1), "new", Arr(), "gallery_ex", null, "new_ex", null);
            default:
                throw new GameError(Errors.BadRequest, "no such book: " + type);
        }
        return Obj("gallery", Obj("data", Arr(ids), "from", 1), "new", Arr(), "gallery_ex", null, "new_ex", null);
    }

    /// <summary>
    /// {gallery: {data: [voice ids]}, new: []}: the role's voices (role_voice rows enabled) the account
    /// hears: those of a role it has whose Condition is met (empty, or a user level, type 20, reached).
    /// </summary>
    JsonData Gallery_RoleVoice(Call c)
    {
        Account a = c.User;
        int role = c.Int("role_id");
        JsonData ids = Arr();
        if (a.Roles.Exists(r => Num(r, "role_id") == role))
        {
            foreach (JsonData row in Rows("role_voice"))
            {
                JsonData cond = Field(row, "Condition");
                bool met = true;
                for (int i = 0; cond != null && i < cond.Count; i++)
                {
                    met &= Int(cond[i], "type") == 20 && a.Level >= Num(cond[i]["values"][0]);
                }
                if (Int(row, "role_id") == role && Int(row, "enable") == 1 && met)
                {
                    ids.Add(Num(row, "id"));
                }
            }
        }
        return Obj("gallery", Obj("data", ids), "new", Arr());
    }
}
