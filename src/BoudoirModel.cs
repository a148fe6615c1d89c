/// <summary>
/// Keeps the boudoir flow in static state. UpdateInfo stores status, faith used and cooldown end
/// from the server; UpdateEnd stores the grade, awakening exp, cooldown end and faith; UpdateReset
/// stores the reset outcome and ends the cooldown at the current server time. CdLength is always
/// derived from the cooldown end and the server clock, so it needs no ticking. A four-slot array
/// counts click results per level until ClearClickResult replaces it. The bedroom building record
/// is looked up lazily and dropped again by Init.
/// </summary>
public class BoudoirModel{
    public BoudoirModel(){
    }


    //冷却时间
    private static int cdEndTime = 0;


    

    //冷却剩余时间 冷却完成会显示评价界面
    public static int CdLength{
        get{
            // This goes negative once the cooldown has passed: an end of 1000 with a server time
            // of 1200 gives -200. Before any update cdEndTime is 0, so the result is minus the
            // server time.
            return cdEndTime - GameTimeTool.ServerTime();
        }
    }

    //本次使用的信仰
    public static int UsedFaithNum{
        get;
        private set;
    }
    //类型1可开启推倒流程 2冷却中
    public static int CdStatus{
        get;
        private set;
    }
    //本次的经验
    public static int AwakeExp{
        get;
        private set;
    }
    //上次经验
    public static int RoleLastAwakeExp{
        get;
        private set;
    }

    public static void SetRoleLastAwakeExp(int exp){
        RoleLastAwakeExp = exp;
    }



    

    //本次的评价
    public static EvaluateGrade Evaluate{
        get;
        private set;
    }

    public enum EvaluateGrade:sbyte{
        D = 0,
        C = 1,
        B = 2,
        A = 3,
        S = 4,
    }

    //1表示重置成功 2表示重置失败 加入到battleModel的战斗数据里面 走rolebattle页面
    public static int ResetStatus{
        get;
        private set;
    }
    //前端判断 status == 2 有message提示
    public static string ResetMsg{
        get;
        private set;
    }

    //适时清理
    private static int[] clickResultNum = new int[4];

    public static void AddClickResult(int level)
    {
        // level must be 0 to 3; any other index throws IndexOutOfRangeException.
        clickResultNum[level]++;
    }
    public static int GetClickResult(int level)
    {
        return clickResultNum[level];
    }
    public static void ClearClickResult()
    {
        // This replaces the array with a new one, which resets all four counters to 0.
        clickResultNum = new int[4];
    }

    //卧室的数据
    private static BuildingModel m_boudoirBuildingModel = null;
    public static BuildingModel BoudoirBuildingModel
    {
        get{
            if(m_boudoirBuildingModel == null)
            {
                // A null result is not remembered, so the lookup runs again on every read until a
                // building with that config id exists.
                m_boudoirBuildingModel = BuildingModel.GetFromConfigId(121006);
            }
            return m_boudoirBuildingModel;
        }
    }

    public static void Init()
    {
        m_boudoirBuildingModel = null; // 返回从登录回到主页时，置空，清理
    }

    public static void UpdateInfo(LitJson.JsonData data){
        CdStatus = data["status"].ToInt();
        UsedFaithNum = data["user_xiaohao_faith"].ToInt();
        cdEndTime = data["cooling_time"].ToInt();
    }

    public static void UpdateEnd(LitJson.JsonData data){
        // Enum.Parse accepts a member name such as "S" or a numeric string such as "4"; any other
        // text throws.
        Evaluate = (EvaluateGrade)System.Enum.Parse(typeof(EvaluateGrade),data["evaluate"].ToString());
        AwakeExp = data["juexing_score"].ToInt();
        cdEndTime = data["cooling_time"].ToInt();
        UsedFaithNum = data["xiaohao_faith"].ToInt();
    }

    public static void UpdateReset(LitJson.JsonData data){
        ResetStatus = data["status"].ToInt();
        ResetMsg = data["message"].ToString();
        // -1 is neither of the two status values listed above.
        CdStatus = -1;
        // With the end set to the current server time, CdLength reads 0 right after a reset.
        cdEndTime = GameTimeTool.ServerTime();
    }
}
