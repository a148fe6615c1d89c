using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's battle teams (ids from 1): roles in order, and trumps, the first being the
/// master trump. user_team is an array, or an object keyed by team id, of {team_id, team_name,
/// roles: [role ids], trumps: [trump uuids]}.
/// </summary>
public class TeamModel
{
    private static readonly Dictionary<int, TeamModel> teams = new Dictionary<int, TeamModel>();

    public int team_id;
    public string team_name = string.Empty;
    public List<RoleModel> teamRoles = new List<RoleModel>();
    public List<TrumpModel> teamTrumps = new List<TrumpModel>();

    public static void Init()
    {
        teams.Clear();
    }

    public static void ParserTeamInfo(JsonData json)
    {
        if (json == null || !(json.IsArray || json.IsObject))
        {
            return;
        }
        for (int i = 0; i < json.Count; i++)
        {
            JsonData entry = json[i];
            JsonData id = JsonField.Get(entry, "team_id");
            if (id == null)
            {
                continue;
            }
            TeamModel team = GetTeam(id.ToInt());
            JsonData name = JsonField.Get(entry, "team_name");
            if (name != null)
            {
                team.team_name = name.ToString();
            }
            team.teamRoles.Clear();
            JsonData roles = JsonField.Get(entry, "roles");
            for (int r = 0; roles != null && roles.IsArray && r < roles.Count; r++)
            {
                RoleModel role = RoleModel.Get(roles[r].ToString());
                if (role != null)
                {
                    team.teamRoles.Add(role);
                }
            }
            team.teamTrumps.Clear();
            JsonData trumps = JsonField.Get(entry, "trumps");
            for (int t = 0; trumps != null && trumps.IsArray && t < trumps.Count; t++)
            {
                TrumpModel trump = TrumpModel.Get(trumps[t].ToString());
                if (trump != null)
                {
                    team.teamTrumps.Add(trump);
                }
            }
        }
    }

    public static int GetTeamCount()
    {
        return PlayerModel.I.team_count;
    }

    /// <summary>
    /// The team of that id; a team the server has not sent is empty.
    /// </summary>
    public static TeamModel GetTeam(int teamId)
    {
        TeamModel team;
        if (!teams.TryGetValue(teamId, out team))
        {
            team = new TeamModel { team_id = teamId };
            teams[teamId] = team;
        }
        return team;
    }

    public static bool TrumpInTeam(TrumpModel trump)
    {
        foreach (TeamModel team in teams.Values)
        {
            if (team.teamTrumps.Contains(trump))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether the role is in a team, and in which (the lowest id).
    /// </summary>
    public static bool RoleInTeam(RoleModel role, out int teamIndex)
    {
        teamIndex = 0;
        foreach (TeamModel team in teams.Values)
        {
            if (team.teamRoles.Contains(role) && (teamIndex == 0 || team.team_id < teamIndex))
            {
                teamIndex = team.team_id;
            }
        }
        return teamIndex > 0;
    }

    public static int GetRoleNum(int teamId)
    {
        return GetTeam(teamId).teamRoles.Count;
    }

    public static int GetTrumpNum(int teamId)
    {
        return GetTeam(teamId).teamTrumps.Count;
    }

    /// <summary>
    /// A team goes to battle only with a role in it.
    /// </summary>
    public bool CanSetMaster()
    {
        return teamRoles.Count > 0;
    }

    public int GetTotalPower()
    {
        int power = 0;
        foreach (RoleModel role in teamRoles)
        {
            power += role.TotalPower;
        }
        foreach (TrumpModel trump in teamTrumps)
        {
            power += trump.Hp + trump.Atk + trump.Spd;
        }
        return power;
    }
}
