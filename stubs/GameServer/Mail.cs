// Stand-in for the game's server: the mail box (Mail).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    public const int NoSuchMail = 30, NoMailToTake = 31;

    /// <summary>Each account's mails, oldest first: {mail_id, title, content, create_time, expire_time (how long it
    /// lasts, seconds; 0 for ever), reward {type, id, num}, tag (1 common, 2 time-limited, 3 taken)}.</summary>
    readonly Dictionary<Account, List<JsonData>> mails = new Dictionary<Account, List<JsonData>>();
    int mailSerial;

    /// <summary>The account's mails that have not run out; a new account's box holds the welcome mails (mail row 1).</summary>
    List<JsonData> Mails(Account a)
    {
        List<JsonData> list;
        if (!mails.TryGetValue(a, out list))
        {
            list = new List<JsonData>();
            mails[a] = list;
            MailSend(a, 1, null);
        }
        list.RemoveAll(m => Int(m, "expire_time") > 0 && Int(m, "create_time") + Int(m, "expire_time") <= Now);
        return list;
    }

    /// <summary>Sends a mail of the mail row: one mail per unit of the reward (the row's Reward when null); a row whose
    /// day is above 0 lasts that many days (time-limited tab), else for ever (common tab).</summary>
    void MailSend(Account a, int rowId, JsonData reward)
    {
        JsonData row = Row("mail", "id", rowId);
        if (row == null)
        {
            return;
        }
        JsonData units = Units(reward ?? Field(row, "Reward"));
        int day = Int(row, "day");
        for (int i = 0; i < units.Count; i++)
        {
            JsonData u = units[i];
            Mails(a).Add(Obj("mail_id", (++mailSerial).ToString(), "title", Str(row, "title"), "content", Str(row, "des"),
                "create_time", Now, "expire_time", day * 86400, "reward", Unit(UnitType(u), Num(u, "id"), Num(u, "num")),
                "tag", day > 0 ? 2 : 1));
        }
    }

    List<JsonData> MailsOfTag(Account a, int tag)
    {
        return Mails(a).FindAll(m => Int(m, "tag") == tag);
    }

    /// <summary>tag, begin_index, num: {mail: [a page of the tag's mails, newest first], total_num}. The filter
    /// (filter_type) the game sends is "all" ([[0],[0]]).</summary>
    JsonData Mail_GetMail(Call c)
    {
        List<JsonData> list = MailsOfTag(c.User, c.Int("tag"));
        list.Reverse();
        JsonData page = Arr();
        for (int i = c.Int("begin_index"); i >= 0 && i < list.Count && page.Count < c.Int("num"); i++)
        {
            page.Add(list[i]);
        }
        return Obj("mail", page, "total_num", list.Count);
    }

    /// <summary>mail_id: gives the mail's reward and moves it to the taken tag (3): {changed}.</summary>
    JsonData Mail_GetAward(Call c)
    {
        Account a = c.User;
        JsonData mail = Mails(a).Find(m => Str(m, "mail_id") == c["mail_id"] && Int(m, "tag") != 3);
        if (mail == null)
        {
            throw new GameError(NoSuchMail, "no such mail");
        }
        return Obj("changed", MailTake(a, new List<JsonData> { mail }), "tips", Arr());
    }

    /// <summary>tag, filter_type: takes every mail of the tag: {changed, tips}.</summary>
    JsonData Mail_BatchGetAward(Call c)
    {
        Account a = c.User;
        List<JsonData> list = c.Int("tag") == 3 ? new List<JsonData>() : MailsOfTag(a, c.Int("tag"));
        if (list.Count == 0)
        {
            throw new GameError(NoMailToTake, "no mail to take");
        }
        return Obj("changed", MailTake(a, list), "tips", Arr());
    }

    JsonData MailTake(Account a, List<JsonData> list)
    {
        JsonData units = Arr();
        foreach (JsonData mail in list)
        {
            units.Add(mail["reward"]);
            mail["tag"] = 3;
        }
        return SocialGive(a, units);
    }
}
