// Stand-in for the game's server: the mail box (Mail).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Each account's mails, oldest first: {mail_id, title, content, create_time, expire_time (how long it
    /// lasts, seconds), reward {type, id, num}, tag (1 common, 2 time-limited)}.</summary>
    readonly Dictionary<Account, List<JsonData>> mails = new Dictionary<Account, List<JsonData>>();

    /// <summary>The account's mails that have not run out.</summary>
    List<JsonData> Mails(Account a)
    {
        List<JsonData> list;
        if (!mails.TryGetValue(a, out list))
        {
            list = new List<JsonData>();
            mails[a] = list;
        }
        list.RemoveAll(m => Int(m, "create_time") + Int(m, "expire_time") <= Now);
        return list;
    }

    /// <summary>tag, begin_index, num: {mail: [a page of the tag's mails, newest first], total_num}. The filter
    /// (filter_type) the game sends is "all" ([[0],[0]]).</summary>
    JsonData Mail_GetMail(Call c)
    {
        List<JsonData> list = Mails(c.User).FindAll(m => Int(m, "tag") == c.Int("tag"));
        list.Reverse();
        JsonData page = Arr();
        for (int i = c.Int("begin_index"); i >= 0 && i < list.Count && page.Count < c.Int("num"); i++)
        {
            page.Add(list[i]);
        }
        return Obj("mail", page, "total_num", list.Count);
    }
}
