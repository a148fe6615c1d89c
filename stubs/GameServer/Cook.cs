// Stand-in for the game's server: cooking (Cook).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Each account's dishes cooked, as "recipe id:item_item_item".</summary>
    readonly Dictionary<Account, HashSet<string>> cooked = new Dictionary<Account, HashSet<string>>();

    /// <summary>{record: ["recipe id:item ids joined by _"]}: what the account has cooked.</summary>
    JsonData Cook_CookRecord(Call c)
    {
        HashSet<string> record;
        cooked.TryGetValue(c.User, out record);
        return Obj("record", Arr(record));
    }
}
