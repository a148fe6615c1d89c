// Stand-in for the game's server: the raid bosses (Boss).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>An account's raid boss state: fights used and bought today, reports made; the bosses it found
    /// (boss entries as MultyBossModel reads them), the ones it fought.</summary>
    class BossState
    {
        public int Day, Used, Bought, Reports;
        public List<JsonData> Found = new List<JsonData>(), Fought = new List<JsonData>();
    }

    readonly Dictionary<Account, BossState> bosses = new Dictionary<Account, BossState>();

    BossState Bosses(Account a)
    {
        BossState s;
        if (!bosses.TryGetValue(a, out s))
        {
            s = new BossState();
            bosses[a] = s;
        }
        if (s.Day != Now / 86400)
        {
            s.Day = Now / 86400;
            s.Used = 0;
            s.Bought = 0;
        }
        return s;
    }

    /// <summary>{maxCount, leftCount, buyTimes, reportTimes, nextCost}: the free fights of the day
    /// (game_config multiple_support_free_time) and those left, and the reports left (report_times).</summary>
    JsonData Boss_Info(Call c)
    {
        BossState s = Bosses(c.User);
        long max = Num(GameConfig, "multiple_support_free_time");
        return Obj("maxCount", max, "leftCount", max + s.Bought - s.Used, "buyTimes", s.Bought,
            "reportTimes", Num(GameConfig, "report_times") - s.Reports, "nextCost", Arr());
    }

    /// <summary>begin_index, num: {total, data: [a page of the bosses found by the players the account follows]};
    /// nobody shares a boss with it yet.</summary>
    JsonData Boss_BossFriend(Call c)
    {
        Bosses(c.User);
        return Obj("total", 0, "data", Arr());
    }

    /// <summary>[the bosses found by anyone that are still open]: a list at the root.</summary>
    JsonData Boss_BossWorld(Call c)
    {
        Bosses(c.User);
        c.Keyed = true;
        JsonData list = Arr();
        foreach (BossState s in bosses.Values)
        {
            foreach (JsonData boss in s.Found)
            {
                if (Num(boss, "leftBlood") > 0) list.Add(boss);
            }
        }
        return list;
    }

    /// <summary>begin_index, num: {total, data: [a page of the bosses the account fought]}.</summary>
    JsonData Boss_BossFight(Call c)
    {
        List<JsonData> fought = Bosses(c.User).Fought;
        JsonData page = Arr();
        for (int i = c.Int("begin_index"); i >= 0 && i < fought.Count && page.Count < c.Int("num"); i++)
        {
            page.Add(fought[i]);
        }
        return Obj("total", fought.Count, "data", page);
    }

    /// <summary>{event id: the account's boss of that event}, [] when it found none.</summary>
    JsonData Boss_MyBoss(Call c)
    {
        c.Keyed = true;
        JsonData mine = Obj();
        foreach (JsonData boss in Bosses(c.User).Found)
        {
            mine[Num(boss, "eventId").ToString()] = boss;
        }
        return mine.Count > 0 ? mine : Arr();
    }
}
