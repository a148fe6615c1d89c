using System.Collections.Generic;
using LitJson;

public class TeamRequest : Request
{
    /// <summary>
    /// Sets a team's roles and trumps (the first trump is the master); the reply's user_team
    /// replaces the team data.
    /// </summary>
    public static void SetTeam(int teamId, List<RoleModel> roles, List<TrumpModel> trumps)
    {
        PostData data = new PostData();
        data.Add("team_id", teamId);
        data.Add("roles", JsonMapper.ToJson(roles.ConvertAll(role => role.id)));
        data.Add("trumps", JsonMapper.ToJson(trumps.ConvertAll(trump => trump.id)));
        Post("Team/SetTeam", data, (JsonData json) => TeamModel.ParserTeamInfo(Field(json, "user_team")));
    }

    /// <summary>
    /// Takes a role out of its team; the reply's user_team replaces the team data.
    /// </summary>
    public static void UnloadRole(string roleId)
    {
        PostData data = new PostData();
        data.Add("role_id", roleId);
        Post("Team/UnloadRole", data, (JsonData json) =>
        {
            JsonData team = Field(json, "user_team");
            if (team != null)
            {
                TeamModel.ParserTeamInfo(team);
            }
        });
    }
}
