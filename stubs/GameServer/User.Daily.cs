// Stand-in for the game's server: the daily part of the heartbeat (User): login rewards, red dots, daily activities.
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Sign-in days reached on each login bonus page (login_bonus_list id); the unix day of the last sign-in,
    /// the pages signed that day and the session (token) that signed them.</summary>
    class LoginBonus
    {
        public Dictionary<int, int> Days = new Dictionary<int, int>();
        public List<int> Today = new List<int>();
        public int Date = -1;
        public string Token;
    }

    readonly Dictionary<Account, LoginBonus> loginBonus = new Dictionary<Account, LoginBonus>();

    /// <summary>Run by every heartbeat (and User/IntoGame) before its reply: the day's sign-in, when the player was last
    /// in the game, and the red dots of mail, missions and the message board.</summary>
    void SocialBeat(Account a, JsonData dot)
    {
        LoginSign(a);
        seen[a.Id] = Now;
        dot["message"] = MessageUnread(a);
        dot["task"] = TaskDone(a);
        dot["mail_infinite"] = MailsOfTag(a, 1).Count;
        dot["mail_expire"] = MailsOfTag(a, 2).Count;
    }

    LoginBonus Bonus(Account a)
    {
        LoginBonus b;
        if (!loginBonus.TryGetValue(a, out b))
        {
            b = new LoginBonus();
            loginBonus[a] = b;
        }
        return b;
    }

    /// <summary>login_bonus_list rows on now (start_time/end_time 0 leave that end open).</summary>
    List<JsonData> BonusPages()
    {
        return Rows("login_bonus_list").FindAll(p => Int(p, "start_time") <= Now && (Int(p, "end_time") == 0 || Int(p, "end_time") > Now));
    }

    /// <summary>The first sign-in of a day moves each page on a day and sends that day's login_bonus Reward to the mail
    /// box (mail row 2, time-limited); a common page (type 1) starts again after its last day, another one stops.</summary>
    void LoginSign(Account a)
    {
        LoginBonus b = Bonus(a);
        if (b.Date == Now / 86400)
        {
            return;
        }
        b.Date = Now / 86400;
        b.Token = a.Token;
        b.Today.Clear();
        foreach (JsonData page in BonusPages())
        {
            int id = Int(page, "id");
            List<JsonData> days = Rows("login_bonus").FindAll(r => Int(r, "login_bonus_id") == id);
            int day = b.Days.GetValueOrDefault(id) + 1;
            if (day > days.Count && Int(page, "type") == 1)
            {
                day = 1;
            }
            JsonData row = days.Find(r => Int(r, "day") == day);
            if (row != null)
            {
                b.Days[id] = day;
                b.Today.Add(id);
                MailSend(a, 2, Field(row, "Reward"));
            }
        }
    }

    /// <summary>{page id: {type, start_time, end_time, name, bg_pic, day (the day signed last), sort, reward: {day: Reward}}}
    /// of the pages given (only those signed at least once).</summary>
    JsonData BonusPagesJson(Account a, List<int> ids)
    {
        JsonData pages = Obj();
        foreach (JsonData page in BonusPages())
        {
            int id = Int(page, "id");
            if (!ids.Contains(id) || Bonus(a).Days.GetValueOrDefault(id) == 0)
            {
                continue;
            }
            JsonData rewards = Obj();
            foreach (JsonData r in Rows("login_bonus").FindAll(r => Int(r, "login_bonus_id") == id))
            {
                rewards[Int(r, "day").ToString()] = Units(Field(r, "Reward"));
            }
            pages[id.ToString()] = Obj("type", Int(page, "type"), "start_time", Int(page, "start_time"), "end_time",
                Int(page, "end_time"), "name", Str(page, "name"), "bg_pic", Int(page, "bg_pic"), "day", Bonus(a).Days[id],
                "sort", Int(page, "sort"), "reward", rewards);
        }
        return pages;
    }

    /// <summary>user_daily: {day, friendly, login_reward (the pages signed today, while in the session that signed them)}.</summary>
    JsonData UserDaily(Account a)
    {
        LoginBonus b = Bonus(a);
        JsonData daily = Obj("day", a.LoginDays, "friendly", Obj());
        if (b.Date == Now / 86400 && b.Token == a.Token && b.Today.Count > 0)
        {
            daily["login_reward"] = BonusPagesJson(a, b.Today);
        }
        return daily;
    }

    /// <summary>Signs in for the day if not done yet: {login_reward: every page on now, at the day signed last}.</summary>
    JsonData User_LoginReward(Call c)
    {
        Account a = c.User;
        LoginSign(a);
        return Obj("login_reward", BonusPagesJson(a, BonusPages().ConvertAll(p => Int(p, "id"))));
    }

    /// <summary>The heartbeat's act: {map|town|role|task: {act_id: {start_time, end_time, type, son_type, rate, open_id,
    /// icon_id}}} from the daily_act rows (kind = the group), each on for the whole of every day.</summary>
    JsonData DailyAct()
    {
        JsonData act = Obj("map", Obj(), "town", Obj(), "role", Obj(), "task", Obj());
        int start = Now / 86400 * 86400;
        foreach (JsonData row in Rows("daily_act"))
        {
            if (act.ContainsKey(Str(row, "kind")))
            {
                act[Str(row, "kind")][Str(row, "act_id")] = Obj("start_time", start, "end_time", start + 86400, "type",
                    Int(row, "type"), "son_type", Int(row, "son_type"), "rate", Int(row, "rate"), "open_id", Int(row, "open_id"),
                    "icon_id", Int(row, "icon_id"));
            }
        }
        return act;
    }
}
