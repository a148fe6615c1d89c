/*
 * Registers owned skins as SkinModel entries and serves the skin suffix and star-type strings read
 * from the game config. Init fills both string lists the first time either is needed. GetList
 * filters registered skins through CanAdd, using the static listType that it sets first.
 */
using LitJson;
using System.Collections.Generic;

public class SkinModel:UserModel<SkinModel,SkinConfig>
{
    private static List<string> skinSuffixs = new List<string>();
    private static List<string> skinStarStrs = new List<string>();
    private static bool isInit = false;
    public static string GetSuffix(int skin_star)
    {
        if(!isInit)
        {
            Init();
        }
        // skin_star values above 1 are clamped to 1, so only the first two suffixes are ever
        // returned.
        if(skin_star > 1)
        {
            skin_star = 1;
        }
        return skinSuffixs[skin_star];
    }

    public static List<string> GetStarStrs()
    {
        if(!isInit)
        {
            Init();
        }
        return skinStarStrs;
    }

    public static void Init()
    {
        skinSuffixs.Clear();
        skinStarStrs.Clear();
        var arr = ConfigModel<GameConfigConfig>.User.skin_star_suffix.ToArray();
        for (int i = 0, n = arr.Count; i < n; i++)
        {
            skinSuffixs.Add(arr[i].ToString());
        }
        arr = ConfigModel<GameConfigConfig>.User.skin_star_type.ToArray();
        for (int i = 0, n = arr.Count; i < n; i++)
        {
            skinStarStrs.Add(arr[i].ToString());
        }
        isInit = true;
    }

    public static void Add(SkinConfig config)
    {
        string id = config.skin_id.ToString();
        // A skin already registered under its id is kept, so adding it again changes nothing.
        if (!Datas.ContainsKey(id))
        {
            SkinModel model = new SkinModel();
            model.id = id;
            model.Config = config;
            Datas.Add(id, model);
        }
    }

    public static int listType = 0;
    private static ListWithCallback dbo;

    public static List<SkinModel> GetList(int type)
    {
        // CanAdd reads this static, so it must be set before ListWith runs the filter.
        listType = type;
        return ListWith(CanAdd);
    }
    public static bool CanAdd(SkinModel model)
    {
        if(model == null)
        {
            return false;
        }
        if(model.Config.EvoType.Contains(listType))
        {
            return true;
        }
        return false;
    }
}
