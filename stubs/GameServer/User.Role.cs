// Stand-in for the game's server: the player's helper role, helper element trumps and summary (User).
using LitJson;

public partial class GameServer
{
    /// <summary>An owned role becomes the helper others see.</summary>
    JsonData User_SetHelper(Call c)
    {
        Account a = c.User;
        a.HelperId = Int(OwnedRole(a, c.Int("role_id")), "role_id").ToString();
        return Obj("user_base", UserBase(a));
    }

    /// <summary>trump: {element (1-5): trump uuid, or "0" for none}; each trump must be owned and of that element.</summary>
    JsonData User_SetHelperTrump(Call c)
    {
        Account a = c.User;
        JsonData slots = JsonMapper.ToObject(c["trump"] == "" ? "{}" : c["trump"]);
        RoleCheck(slots.IsObject, "trump must be an object");
        foreach (string key in slots.Keys)
        {
            int element;
            string uuid = slots[key] == null ? "0" : slots[key].ToString();
            RoleCheck(int.TryParse(key, out element) && element >= 1 && element <= 5, "no such element: " + key);
            if (uuid != "0")
            {
                JsonData trump = OwnedTrump(a, uuid);
                RoleCheck(Int(Row("trump", "trump_id", Int(trump, "trump_id")), "element") == element, "the trump is of another element");
            }
        }
        foreach (string key in slots.Keys)
        {
            a.HelpTrumps[key] = slots[key] == null ? "0" : slots[key].ToString();
        }
        return Obj("user_base", UserBase(a));
    }

    JsonData User_SetMainElement(Call c)
    {
        Account a = c.User;
        int element = c.Int("element");
        RoleCheck(element >= 1 && element <= 5, "no such element");
        a.HelpTrumpsMain = element;
        return Obj("user_base", UserBase(a));
    }

    JsonData User_SetSummary(Call c)
    {
        Account a = c.User;
        a.Summary = c["summary"];
        return Obj("user_base", UserBase(a));
    }
}
