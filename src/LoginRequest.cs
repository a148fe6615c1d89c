/*
 * Sends the login, invite and notice requests and records their outcomes in static fields. Each
 * login path sets loginState, either from the reply's status or to a fixed value. OnReceiveLogin
 * then uses that state to open the invite view, jump to a guide step or enter the game. InitStatic
 * resets player and view statics for a new session.
 */
using System;
using LitJson;
using Object = UnityEngine.Object;

public class LoginRequest : Request
{
    public enum LoginType
    {
        AccountLogin = 0,
        AutoLogin = 1,
    }

    //登录状态
    public static LoginState loginState = LoginState.InviteCode;

    public static string fixedTimeStr;
    public static bool serverStop;
    public static int startTime;

    //公告内容
    public static string noteStr;

    //普通登录
    public static void Login(string username, string password)
    {
        PostData postData = new PostData();
        postData.Add("username", username);
        postData.Add("password", password);
        postData.Add("request_id", RequestID);
        Request.Post("Auth/Login", postData, LoginRes);
    }

    //登录
    public static void UIDLogin(string uid)
    {
        PostData postData = new PostData();
        postData.Add("user_id", uid);
        Post("Debug/Login", postData, (jd) =>
        {
            // The debug login sets HaveNickName without reading the reply.
            loginState = LoginState.HaveNickName;
        });
    }

    public static void InitStatic()
    {
        // Replaces the player model with a fresh one and clears cached helper, quest, battle and
        // view state left from a previous session.
        PlayerModel.I = new PlayerModel();
        PlayerModel.I.level = 1;
        PlayerModel.I.user_id = 0;
        PlayerModel.I.uid_code = string.Empty;
        PlayerModel.I.nickname = "？？？";

        for (int i = 0; i < PlayerModel.I.HelperTrumps.Length; i++)
        {
            PlayerModel.I.HelperTrumps[i] = null;//清除旧的helper数据
        }
        RolesStoryView.m_StoryTag = StoryTag.MainStory;
        StoryTownConfig.SetTag(StoryTag.MainStory);
        LotteryMainView.Index = 0;
        QuestView.currQuestView = null;

        VELDEBEXTownHelper.UserID = 0;

        QuestRequest.BattleEventId = 0;
        QuestRequest.BattleCfg = null;
        QuestRequest.BattleEventModel = null;
        QuestRequest.TeamId = 0;
        BattleHelper.RepeatBattleReward = null;
    }

    public static void LoginRes(JsonData jd)
    {
        // status is cast straight to LoginState; a value with no matching case reaches
        // OnReceiveLogin's default branch, which only logs it.
        loginState = (LoginState)jd["status"].ToInt();
    }

    public static void InputInvite(string code)
    {

        PostData postData = new PostData();
        postData.Add("code", code);
        Request.Post("Auth/InputInvite", postData, (json) =>
        {
            loginState = LoginState.SetNickName;
        });
    }

    public static void GetNotes()
    {
        Request.Post("Common/Note", null, NoteRes);
    }

    private static void NoteRes(JsonData jd)
    {
        // A null reply clears noteStr instead of leaving the previous notice in place.
        if (jd == null)
        {
            noteStr = null;
            return;
        }
        noteStr = jd["note"].ToString();
    }

    public static void GetStopNote()
    {
        Request.Post("Common/Stop", null, StopNoteRes);
    }

    private static void StopNoteRes(JsonData jd)
    {
        if (jd != null)
        {
            // Any stop value above 0 marks the server as stopped; fixedTimeStr joins the two times
            // as start - end.
            serverStop = jd["stop"].ToInt() > 0;
            fixedTimeStr = jd["startTime"].ToString() + " - " + jd["endTime"].ToString();
        }
        else
        {
            // On a null reply, serverStop and fixedTimeStr keep their previous values and a text
            // message is shown.
            TextChangedView.AddChangedAndShow("#$b9222adf$#");
        }
    }

    public static void SDKLogin(string way, string uid, string token)
    {
        Utils.Log("SDKLogin:\n" + uid);
        PostData postData = new PostData();
        postData.Add("pid", uid);
        postData.Add("usertoken", token);
        postData.Add("udid", string.Empty);
        postData.Add("request_id", RequestID);
        Request.Post("Sdk/Login", postData, (ret) =>
        {
            loginState = (LoginState)ret["status"].ToInt();
        });
    }

    public static void OnReceiveLogin()
    {
        // Zero means no server time has been stored yet, so only the first call records it.
        if (GameTimeTool.LastServerTime == 0)
        {
            //login的时候首先返回的时间
            GameTimeTool.LastServerTime = GameTimeTool.ServerTime();
        }
        #region 进入游戏初始化
        // Only InviteCode, SetNickName and HaveNickName lead anywhere; any other state is just
        // logged.
        switch (loginState)
        {
            case
                LoginState.InviteCode:
                ViewController.Navigation.OpenViewAsync<LoginInviteCodeView>(false);
                break;
            case
                LoginState.SetNickName:
                ConfigModel<GuideConfig>.Get(100000).JumpTo();
                break;
            case
                LoginState.HaveNickName:
                PlayerRequest.IntoGame(null, PlayerRequest.UsageScenario.Login);
                break;
            default:
                Utils.Log("未设置类型" + loginState.ToString());
                break;
        }
        #endregion
    }
}
