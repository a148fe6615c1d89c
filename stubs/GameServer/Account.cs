// Stand-in for the game's server: the accounts it keeps in memory, and how a new one is seeded from the config tables.
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>Currencies of user_base, named as the CRUnit types that give them.</summary>
    static readonly string[] Currencies = { "gold", "soul", "faith", "faith_free", "friendly", "rolecoin" };
    /// <summary>CRUnit.Type names in enum order, for a unit whose type is a number.</summary>
    static readonly string[] UnitTypes = { "ap", "gold", "faith", "soul", "item", "role", "trump", "memory", "skin", "exp",
        "role_exp", "friendly", "rolecoin", "faith_free", "item_cr", "autoquest" };

    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
    readonly HashSet<string> requestIds = new HashSet<string>();
    long nextUserId = 100001;

    /// <summary>One player. Entries (roles, trumps, ...) are kept in the shape the game reads.</summary>
    class Account
    {
        public long Id;
        public int Serial, Level = 1, Exp, Ap, ApTime, Day, LoginDays, LastEvent, LatestEvent, ActEvent, AutoQuestTime,
            MainTeam = 1, HelpTrumpsMain;
        public string Name, Password, Token = "", Nickname = "", Summary = "", HelperId = "0";
        public Dictionary<string, long> Wallet = new Dictionary<string, long>();
        public Dictionary<int, long> Items = new Dictionary<int, long>();
        public List<JsonData> Roles = new List<JsonData>(), Trumps = new List<JsonData>(), Memories = new List<JsonData>(),
            Builds = new List<JsonData>(), Teams = new List<JsonData>(), AutoQuests = new List<JsonData>();
        public JsonData HelpTrumps = Obj(), Guide = Obj(), Town;
        /// <summary>Finish count by map event id; finish count by explore id; story_act_max_event_id by map id.</summary>
        public Dictionary<int, int> Events = new Dictionary<int, int>(), ExploreFinish = new Dictionary<int, int>(),
            StoryActMax = new Dictionary<int, int>();
        public HashSet<int> RoleStories = new HashSet<int>(), TownStories = new HashSet<int>();
        /// <summary>The open encounter {event_id, trigger_time, try_times}, or null; the day (unix days) daily counts were last reset.</summary>
        public JsonData Encounter;
        public int QuestDay;
        /// <summary>The battle begun and not finished yet: {kind, event_id, map_id, battle_id, reward, exp, roles}, or null.</summary>
        public JsonData Battle;
    }

    /// <summary>
    /// A new player: level 1 with the ap of user_lvup level 1, what the initial_data rows give (or
    /// game_config.InitialData when that table has no rows), game_config.default_user_sign as summary,
    /// its first role as helper and in team 1.
    /// </summary>
    Account NewAccount(string name, string password)
    {
        Account a = new Account { Id = nextUserId++, Name = name, Password = password, ApTime = Now };
        a.Ap = Int(Row("user_lvup", "level_id", 1), "max_ap");
        foreach (JsonData row in Rows("initial_data"))
        {
            Give(a, Field(row, "Reward"));
        }
        if (Rows("initial_data").Count == 0)
        {
            Give(a, Field(GameConfig, "InitialData"));
        }
        a.Summary = Str(GameConfig, "default_user_sign");
        JsonData team = Arr();
        foreach (JsonData role in a.Roles)
        {
            if (team.Count < 5) team.Add(Num(role, "role_id"));
        }
        if (a.Roles.Count > 0)
        {
            a.HelperId = Num(a.Roles[0], "role_id").ToString();
        }
        for (int i = 1; i <= 5; i++)
        {
            a.Teams.Add(Obj("team_id", i, "team_name", "", "roles", i == 1 ? team : Arr(), "trumps", Arr()));
        }
        a.Town = Obj("level", 1, "name", "", "next_level_time", 0, "role", Obj(), "design", Arr(), "guard", Arr());
        BuildSeed(a);
        return a;
    }

    /// <summary>Adds a reward: a list of {type (CRUnit.Type name or number), id, num}, or one such unit.</summary>
    void Give(Account a, JsonData reward)
    {
        if (reward != null && reward.IsArray)
        {
            for (int i = 0; i < reward.Count; i++)
            {
                Give(a, reward[i]);
            }
            return;
        }
        string type = Str(reward, "type");
        int t;
        if (int.TryParse(type, out t) && t >= 0 && t < UnitTypes.Length)
        {
            type = UnitTypes[t];
        }
        int id = Int(reward, "id");
        long num = Num(reward, "num");
        switch (type)
        {
            case "item":
                a.Items[id] = a.Items.GetValueOrDefault(id) + num;
                break;
            case "role":
                if (!a.Roles.Exists(r => Num(r, "role_id") == id)) a.Roles.Add(RoleEntry(id));
                break;
            case "trump":
                for (long i = 0; i < Math.Max(num, 1); i++)
                {
                    a.Trumps.Add(Obj("trump_uuid", a.Id + "_" + ++a.Serial, "trump_id", id, "star", 0, "sub_skill_level", 1,
                        "exp", 0, "createtime", Now, "is_lock", 0));
                }
                break;
            case "memory":
                if (!a.Memories.Exists(m => Num(m, "memory_id") == id)) a.Memories.Add(Obj("memory_id", id, "role_id", 0, "memory_index", 0, "createtime", Now));
                break;
            case "exp":
                a.Exp += (int)num;
                break;
            case "ap":
                a.Ap += (int)num;
                break;
            default:
                if (Array.IndexOf(Currencies, type) >= 0) a.Wallet[type] = a.Wallet.GetValueOrDefault(type) + num;
                break;
        }
    }

    /// <summary>A role entry as RoleModel reads it: level 1, star 0, the role's default skin and skills.</summary>
    JsonData RoleEntry(int id)
    {
        JsonData cfg = Row("role", "role_id", id);
        int skin = Int(cfg, "skin_default");
        JsonData skills = Arr();
        JsonData ids = Field(cfg, "DefaultSkillId");
        for (int i = 0; ids != null && ids.IsArray && i < ids.Count; i++)
        {
            skills.Add(Num(ids[i]));
        }
        return Obj("role_id", id, "nickname", "", "exp", 0, "level", 1, "star", 0, "broke", 0, "love", 0, "mood", 0,
            "skin_star", 0, "createtime", Now, "awakening_level", 0, "awaken_score", 0, "bonus_attack", 0, "bonus_hp", 0,
            "bonus_speed", 0, "yy", 0, "story_line", 0, "skin_id", skin, "skins", skin > 0 ? Arr(new[] { skin }) : Arr(),
            "skill_opens", skills);
    }
}
