using LitJson;

public class TeamRequest : Request
{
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
