/*
 * Sends role strengthen, evolution, awake, nickname, item, skin and break requests, and keeps
 * before-and-after values in static string arrays. Each upgrade method stores the role in _model,
 * fills the "before" slots of Infos or TakeItemTips, and posts. Its reply handler reloads roles
 * from user_role and fills the "after" slots from the same _model. _model, ItemForRole, Exp and
 * the arrays are shared statics, so a second request sent before the first reply overwrites the
 * values the first handler reads.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 角色数据请求
/// </summary>
public class RoleRequest : Request
{
	public static RoleModel _model;
    public static ItemModel ItemForRole;

    /// <summary>
    /// For strengthen, slot 0 holds the name, then before/after pairs follow for level (1,2), hp
    /// (3,4), attack (5,6) and speed (7,8); the handler later overwrites slot 0 with the exp
    /// figure. Evolution and awake use slots 0 to 2 only.
    /// </summary>
    public static string[] Infos = new string[9];
    public static int StrengthenTipLevel = 1;
    public static int Exp=0;
	/// <summary>
	/// 角色强化
	/// </summary>
	public static void RoleStrength(RoleModel model, int soul, int exp)
	{
		_model = model;
        Exp = exp;
        PostData data = new PostData();
        data.Add("role_id", model.id);
        data.Add("soul", soul.ToString());
        Infos[0] = _model.Config.role_name;
        Infos[1] = _model.level.ToString();
        Infos[3] = _model.hp.ToString();
        Infos[5] = _model.attack.ToString();
        Infos[7] = _model.speed.ToString();
        // The soul count is sent as text, and exp is kept in Exp for the reply handler.
        Request.Post("Role/Strengthen", data, (Callback_JsonData)RoleStrengthRes, false);
	}

	private static void RoleStrengthRes(JsonData json)
	{
		// The after slots are read only after user_role has been applied.
		UserModel<RoleModel, RoleConfig>.UpdateFromJsonList(json["user_role"], "role_id");
        Infos[2] = _model.level.ToString();
        Infos[4] = _model.hp.ToString();
        Infos[6] = _model.attack.ToString();
        Infos[8] = _model.speed.ToString();
        // StrengthenTipLevel takes the success value. Slot 0 becomes Exp times the star-rarity
        // factor for that level, rounded up: Exp 100 with a factor of 1.5 gives "150".
        StrengthenTipLevel = json["success"].ToInt();
        Infos[0] = Mathf.CeilToInt(Exp * ExtraType.GetStarRarity(ConfigModel<GameConfigConfig>.User.EffectRoleSup, 1, StrengthenTipLevel)).ToString();
    }

	/// <summary>
	/// 角色突破
	/// </summary>
	public static void RoleEvolution(RoleModel model)
	{
		_model = model;
		PostData data = new PostData();
		data.Add("role_id", model.id);
        Infos[0] = model.Config.role_name + TextConfig.Tr(11504001);
        Infos[1] = model.max_level.ToString();
        Request.Post("Role/Evolution", data, (Callback_JsonData)RoleEvolutionRes, false);
	}

	private static void RoleEvolutionRes(JsonData data)
	{
        // Before the reply is applied, if no role had evolved yet and this role's
        // touch_mode_enable is 1, its id is saved as BoudoirRoleId for this user.
        if (!RoleModel.IsHaveEvolutionRole() && _model.Config.touch_mode_enable == 1)
        {
            LocalData.SetString(LocalDataType.BoudoirRoleId, PlayerModel.I.user_id, _model.id);
        }
        UserModel<RoleModel, RoleConfig>.UpdateFromJsonList(data["user_role"], "role_id");
        Infos[2] = _model.max_level.ToString();
	}

    /// <summary>
    /// 角色觉醒
    /// </summary>
    public static void RoleAwake(RoleModel model)
    {
        _model = model;
        PostData data = new PostData();
        data.Add("role_id", model.id);
        Infos[0] = model.Config.role_name + TextConfig.Tr(11504001);
        Infos[1] = model.max_level.ToString();
        Request.Post("Role/Awake", data, (Callback_JsonData)RoleAwakeRes, false);
    }

    private static void RoleAwakeRes(JsonData data)
    {
        UserModel<RoleModel, RoleConfig>.UpdateFromJsonList(data["user_role"], "role_id");
        Infos[2] = _model.max_level.ToString();
    }

    public static void SetRoleNickName(string nickname, RoleModel role)
    {
        PostData data = new PostData();
        data.Add("role_id", role.id);
        data.Add("nickname", nickname);
        Request.Post("Role/SetNickname", data , delegate (JsonData json)
        {
            role.nickname = nickname;
        }, false);
    }

    /// <summary>
    /// Slot 0 is the title, 1 the role name with a label, 2 the before value and 3 the after value.
    /// item_type 2 tracks love; any other type tracks mood.
    /// </summary>
    public static string[] TakeItemTips = new string[4];
    public static void TakeItem(RoleModel role, ItemModel item)
    {
        _model = role;
        ItemForRole = item;
        if (item.Config.item_type == 2)
        {
            TakeItemTips[0] = TextConfig.Tr(11504002);
            TakeItemTips[1] = role.Config.role_name + TextConfig.Tr(11504003);
            TakeItemTips[2] = role.love.ToString();
        }
        else
        {
            TakeItemTips[0] = TextConfig.Tr(11504004);
            TakeItemTips[1] = role.Config.role_name + TextConfig.Tr(11200002);
            TakeItemTips[2] = role.mood.ToString();
        }
        PostData data = new PostData();
        data.Add("role_id", role.id);
        data.Add("item_id", item.id);
        Request.Post("Role/TakeItem", data, (Callback_JsonData)TakeItemRes, false);
    }

    static void TakeItemRes(JsonData res)
    {
        // An array reply skips the role update and the feel record, but slot 3 is still filled
        // from _model.
        if(!res.IsArray)
        {
			JsonData temp = res["user_role"];
			if(temp != null)
			{
            	UserModel<RoleModel, RoleConfig>.UpdateFromJsonList(res["user_role"], "role_id");
			}
        }
        if (ItemForRole.Config.item_type == 2)
        {
            TakeItemTips[3] = _model.love.ToString();
        }
        else
        {
            TakeItemTips[3] = _model.mood.ToString();
        }
        // feel is read only when the response is not an array.
        if (!res.IsArray)
        {
            FeedRecordModel.AddRecord(_model.config_id, ItemForRole.config_id, res["feel"].ToInt());
        }
    }

    /// <summary>
    /// The role's skin and star change only in the reply callback, and callback runs after them.
    /// </summary>
    public static void SetSkin(SkinConfig skin, int skin_star, RoleModel role , Callback callback = null)
    {
        PostData data = new PostData();
        data.Add("role_id", role.id);
        data.Add("skin_id", skin.skin_id.ToString());
        data.Add("skin_star", skin_star.ToString());
        Request.Post("Role/SetSkin", data, delegate (JsonData json)
        {
            role.skin_star = skin_star;
            role.skin = skin;
            if (callback != null) callback();
        }, false);
    }
    
    public static void BrokeThrough(RoleModel model)
    {
        _model = model;
        PostData data = new PostData();
        data.Add("role_id", model.id);
        // The reply's user_role is applied; _model is set but not read here.
        Request.Post("Role/Broke", data, delegate (JsonData json)
        {
            //传统类型觉醒
            UserModel<RoleModel, RoleConfig>.UpdateFromJsonList(json["user_role"], "role_id");
        }, false);
    }
}
