/*
 * Sends the player-account requests through Request.Post and, on each reply, writes the changed
 * values into PlayerModel.I. These cover nickname, entering the game, helper and helper-trump
 * settings, summary, pay and share. IntoGame is the heavy path: its callback replaces
 * PlayerModel.I, resets and reloads the per-user models from the returned JSON, and reports role
 * data to the channel SDK. It then chains two story requests before raising IntoGameSuccess. The
 * other methods post a small PostData. Where their callback does anything, it copies the values
 * that were sent into the model rather than reading them back from the reply.
 */
using LitJson;
using UnityEngine;
using ChannelSDK = DrariRo.ChannelSDK;
using System.Collections.Generic;
using System;

/// <summary>
/// 玩家数据请求
/// </summary>
public class PlayerRequest : Request
{
	//--------------
	public static void SetNickName(string nickName)
	{
		// Posts the same endpoint as ChangeNickName but with no callback, so the cached nickname
		// and the login state are left as they are.
		PostData data = new PostData();
		data.Add("nickname", nickName);
		Request.Post("Auth/SetNickname", data);
	}

	public static void ChangeNickName(string nickName)
	{
		PostData data = new PostData();
		data.Add("nickname", nickName);
		// The callback ignores the reply and passes the nickname captured from the argument, so
		// the local value is the one sent, not one read back.
		Request.Post("Auth/SetNickname", data, delegate (JsonData o)
		{
			ChangeNickNameRes(nickName);
		} );
	}

	/// <summary>
	/// Updates the cached nickname, broadcasts CommonResChange with a placeholder argument, and
	/// moves LoginRequest.loginState to HaveNickName.
	/// </summary>
	static void ChangeNickNameRes(string data)
	{
		PlayerModel.I.nickname = data;
		SendMessage("CommonResChange", "__");
		LoginRequest.loginState = LoginState.HaveNickName;
	}

	/// <summary>
	/// Tells IntoGame why it runs. Login is 0 and ReconnectInGame is 10, and only Login clears the
	/// ModelMgr data pool in the reply.
	/// </summary>
	public enum UsageScenario
	{
        Login,
        ReconnectInGame = 10,
    }

    //进入游戏  是重新 get
	public static void IntoGame(System.Action<ChannelSDK.ExtraGameData> action = null, UsageScenario usage = UsageScenario.Login)
	{
        // The step hooks and the hotfix helper's IntoGame run before the request is sent, not in
        // the reply.
        StepApplyMgr.I.Apply(StepApplyPoint.IntoGame);
        HotfixHelp.I.IntoGame();
        //请求服务器 获取数据
        PostData data = new PostData();
		// The request body is empty; the whole game state arrives in jd, under keys such as
		// user_base, user_role and user_item.
		Request.Post("User/IntoGame", data, delegate (JsonData jd)
		{
            // A fresh PlayerModel replaces the old one first, so every later write to
            // PlayerModel.I, including Init(jd["user_base"]), fills the new instance and no field
            // from a previous account survives.
            PlayerModel.I = new PlayerModel();
            ClearActivityStoryIds();
			{
				ViewSequence.I.Clear();
	            //账号登录时，需要把数据池清空！
                if (usage == UsageScenario.Login)
	            {
	                // Reconnecting keeps the ModelMgr pool; logging in clears it so data from
	                // another account is not reused.
	                ModelMgr.GetInstance().CleanUp();
	            }
				
                // These static models are reset before the LoadFromJsonList calls below, so the
                // loads start from a cleared state.
                BoudoirModel.Init(); //每次登陆重置
                TeamModel.Init();
                StoreModel.Init();
                MapModel.Init();
                PlayerModel.I.encounter = null; //清空偶遇数据
                UserStruct.ClearPlayer();
                // Each list is keyed by the given field, such as roles by role_id and trumps by
                // trump_uuid; these load before PlayerModel.I.Init parses user_base.
                UserModel<RoleModel, RoleConfig>.LoadFromJsonList(jd["user_role"], "role_id");
                UserModel<TrumpModel, TrumpConfig>.LoadFromJsonList(jd["user_trump"], "trump_uuid");
        		UserModel<MemoryModel, MemoryConfig>.LoadFromJsonList(jd["user_memory"], "memory_id");
                UserModel<ItemModel, ItemConfig>.LoadFromJsonList(jd["user_item"], "item_id");

                //解析玩家数据
                PlayerModel.I.Init(jd["user_base"]);
                
				// Passes false here, while EventBattleEnd passes true when a mystery shop comes
				// back after a battle.
				ModelMgr.GetInstance().GetModel<MysteryShopData>().UpdateOpen(jd["mystery_shop"], false);

                //表情
                EmoteGroupModel.Init();

				// Built after user_base is parsed, so uid_code, nickname and level belong to the
				// account just loaded; level is sent as text.
				ChannelSDK.ExtraGameData extraData = new ChannelSDK.ExtraGameData();
				extraData.gameRoleID = PlayerModel.I.uid_code;
				extraData.gameRoleName = PlayerModel.I.nickname;
				extraData.gameRoleLevel = "" + PlayerModel.I.level;
				// The submit happens only while the LanraLor singleton is alive, with dataType 2.
				// The action callback still receives the same extraData either way.
				if (MonoSingleton<ChannelSDK.LanraLor>.IsAlive)
				{
					extraData.dataType = 2;
					MonoSingleton<ChannelSDK.LanraLor>.Instance.SubmitExtraData(extraData);
				}
				if (action != null)
				{
					action(extraData);
				}

                //判断是否需要引导
                IList<JsonData> arr = jd["user_item"].ToArray();
                if (arr != null && arr.Count > 0)
                {
                    ModelMgr.GetInstance().GetModel<RedDotDataModel>().UpdateNewBuildBluePrintRedDotInfoForGuide(arr);
                    LocalData.SetInt(LocalDataType.NewBuildBluePrintGuide, PlayerModel.I.user_id, 999);
                }

                // Buildings, teams, town and exploration load after the guide check;
                // MapExploreModel, AutoQuestModel and MapEventModel all read the same user_base
                // node.
                UserModel < BuildingModel,BuildingConfig>.LoadFromJsonList(jd["user_build"], "build_uuid");
                TeamModel.ParserTeamInfo(jd["user_team"]);
                TownModel.User.LoadFromJson(jd["user_town"]);
                MapExploreModel.Init(jd["user_base"]);
                AutoQuestModel.Init(jd["user_auto_quest"], jd["user_base"]);
                //自动探索
                MapEventModel.Init(jd["user_base"]);
                // Cleared after every role load above.
                RoleModel.modelsAdd.Clear();//清空标记
                HeartBeatRequest.ParserData(jd);
                PlayerModel.I.ParseFriendlyGet(jd);
                //抽卡记录初始化
                LotteryModel.InitTrumpRecord(jd["trump_gallery"]);
                LotteryModel.InitUsed(jd["user_lottery"]);
                FeedRecordModel.InitFromJson(jd["feed_record"]);

                RoleStateHelper.LoadFromjson(jd["user_role_out"]);
                StoryModel.InitWithConfig();
                // Fired without waiting; its maps load on their own reply, apart from the story
                // chain below.
                QuestRequest.GetOpenMapInfo();

                // Role stories, then town stories, are fetched in sequence. Only after the second
                // finishes is the heartbeat monitor set and IntoGameSuccess sent.
                StoryRequest.GetAllRoleStories(() =>
                {
                    StoryRequest.GetAllTownStories(() =>
                    {
                        HeartBeatRequest.SetHeartbeatMonitor();

                        Notification.SendEvent(Notification.SendType.Always, "IntoGameSuccess");
                    });
                });
            }
        }, false);
	}

    //设置助手
    public static void SetHepler(string role_id)
    {
        PostData data = new PostData();
        data.Add("role_id", role_id);
        Request.Post("User/SetHelper", data, delegate (JsonData jd)
        {
            // helper_id is set to the role id that was sent.
            PlayerModel.I.helper_id = role_id;
        }, false);
    }

    //更新签名
    public static void SetSummary(string summary)
    {
        PostData data = new PostData();
        data.Add("summary", summary);
        Request.Post("User/SetSummary", data , delegate (JsonData jd)
        {
            PlayerModel.I.summary = summary;
        }, false);
    }

    //充值
    public static void BuyFaith()
    {
        // Posts with a null body and an empty callback, so no local state changes here.
        Request.Post("User/Pay", null, delegate (JsonData jd)
        {
        }, false);
    }

    //设置单属性五行信物
    public static void SetHelperTrump(int element, string trumpuuid)
    {
        // Sends a one-entry object mapping the element to the uuid, so element 3 gives {"3":uuid}.
        // The reply then sets HelperTrumps[element-1], which makes element 1-based, from 1 to the
        // array length.
        PostData data = new PostData();
        JsonData obj = new JsonData();
        obj.SetJsonType(JsonType.Object);
        obj[element.ToString()] = trumpuuid;
        data.Add("trump", obj.ToJson());
        Request.Post("User/SetHelperTrump", data, delegate (JsonData jd)
        {
            PlayerModel.I.HelperTrumps[element-1] = UserModel<TrumpModel, TrumpConfig>.Get(trumpuuid);
        }, false);
    }

    /// <summary>
    /// 设置五行信物 
    /// </summary>
    /// <param name="models">长度等于5</param>
    public static void SetHelperTrumps(TrumpModel[] models)
    {
        PostData data = new PostData();
        JsonData obj = new JsonData();
        obj.SetJsonType(JsonType.Object);
        // Slots are numbered from 1 in the JSON: models[0] becomes key "1" and an empty slot is
        // sent as "0". Five models with only the first set give keys 1 to 5 with four "0" values.
        for (int i = 1, n = models.Length; i <= n; i++)
        {
            if (models[i - 1] == null)
                obj[i.ToString()] = "0";
            else
                obj[i.ToString()] = models[i - 1].id;

        }
        data.Add("trump", obj.ToJson());
        Request.Post("User/SetHelperTrump", data, delegate (JsonData jd)
        {
            // The array passed in is stored as is, so later changes the caller makes to it show in
            // PlayerModel.I.HelperTrumps.
            PlayerModel.I.HelperTrumps = models;
        }, false);
    }

    /// <summary>
    /// 设置五行信物主属性
    /// </summary>
    /// <param name="element"></param>
    public static void SetMainHelperTrump(int element)
    {
        PostData data = new PostData();
        JsonData obj = new JsonData();
        obj.SetJsonType(JsonType.Object);
        data.Add("element", element);
        // Sends element as a number and, on reply, makes it help_trumps_main.
        Request.Post("User/SetMainElement", data, delegate (JsonData jd)
        {
            PlayerModel.I.help_trumps_main = element;
        }, false);
    }

    public static void Share(string platform)
    {
        PostData data = new PostData();
        data.Add("share_platform", platform);
        // The callback is empty, so sharing changes no local state.
        Request.Post("User/Share", data, delegate (JsonData jd)
        {
  
        }, false);
    }
}
