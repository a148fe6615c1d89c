// Stand-in for the game's server: the battle teams (Team).
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
    /// <summary>roles: up to 5 different owned role ids; trumps: owned trump uuids (the first is the master trump).
    /// Replies every team.</summary>
    JsonData Team_SetTeam(Call c)
    {
        Account a = c.User;
        int id = c.Int("team_id");
        JsonData team = a.Teams.Find(t => Int(t, "team_id") == id);
        RoleCheck(team != null, "no such team: " + id);
        JsonData roles = JsonMapper.ToObject(c["roles"] == "" ? "[]" : c["roles"]);
        JsonData trumps = JsonMapper.ToObject(c["trumps"] == "" ? "[]" : c["trumps"]);
        RoleCheck(roles.IsArray && trumps.IsArray && roles.Count <= 5 && trumps.Count <= 5, "roles and trumps must be lists");
        JsonData newRoles = Arr(), newTrumps = Arr();
        HashSet<long> seen = new HashSet<long>();
        for (int i = 0; i < roles.Count; i++)
        {
            long role = Num(OwnedRole(a, (int)Num(roles[i])), "role_id");
            RoleCheck(seen.Add(role), "a role is twice in the team");
            newRoles.Add(role);
        }
        for (int i = 0; i < trumps.Count; i++)
        {
            newTrumps.Add(Str(OwnedTrump(a, trumps[i].ToString()), "trump_uuid"));
        }
        team["roles"] = newRoles;
        team["trumps"] = newTrumps;
        return Obj("user_team", Arr(a.Teams));
    }

    /// <summary>Takes the role out of every team.</summary>
    JsonData Team_UnloadRole(Call c)
    {
        Account a = c.User;
        string role = Int(OwnedRole(a, c.Int("role_id")), "role_id").ToString();
        foreach (JsonData team in a.Teams)
        {
            JsonData kept = Arr();
            for (int i = 0; i < team["roles"].Count; i++)
            {
                if (team["roles"][i].ToString() != role) kept.Add(team["roles"][i]);
            }
            team["roles"] = kept;
        }
        return Obj("user_team", Arr(a.Teams));
    }
}
