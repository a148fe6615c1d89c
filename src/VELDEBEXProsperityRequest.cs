/// <summary>
/// Fetches the town boom ranking, either world-wide or among friends, starting at index 0 with a
/// page size taken from the game config's veldebex_grade_rank_num. Both replies are parsed by the
/// same ParsePage on VELDEBEXProsperityDataModel before the optional callback runs, so the model
/// holds whichever reply it was given last.
/// </summary>
public class VELDEBEXProsperityRequest : Request
{
    public static void GetTownBoomRankWorld(System.Action callBack = null)
    {
        PostData postData = new PostData();
        postData.Add("beginIndex", 0);
        postData.Add("num", ConfigModel<GameConfigConfig>.User.veldebex_grade_rank_num);
        Post("town/TownBoomRankWorld", postData, (LitJson.JsonData json) =>
        {
            ModelMgr.GetInstance().GetModel<VELDEBEXProsperityDataModel>().ParsePage(json);
            if (callBack != null)
                callBack();
        });
    }

    public static void GetTownBoomRankFriend(System.Action callBack = null)
    {
        PostData postData = new PostData();
        postData.Add("beginIndex", 0);
        postData.Add("num", ConfigModel<GameConfigConfig>.User.veldebex_grade_rank_num);
        Post("town/TownBoomRankFriend", postData, (LitJson.JsonData json) =>
        {
            ModelMgr.GetInstance().GetModel<VELDEBEXProsperityDataModel>().ParsePage(json);
            if (callBack != null)
                callBack();
        });
    }
}
