/// <summary>
/// Player statistics page. On each RefreshUI it reads the player singleton, the friend model cached
/// in Awake, and the user-owned counts of roles, trumps and memories, and writes them as text.
/// Faith and free faith append fixed suffix strings, and friend, trump and equip counts are shown
/// as current over maximum. The equip count comes from the MemoryModel collection. The charge and
/// share handlers only log their own names.
/// </summary>
public class PlayerDataPage : ViewController
{
    public UIText Gold;
    public UIText Soul;
    public UIText Faith;
    public UIText FreeFaith;
    public UIText FriendCount;
    public UIText RoleCount;
    public UIText TrumpCount;
    public UIText EquipCount;
    protected FriendDataModel mFriendDataModel;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.ViewPage; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    protected override void Awake()
    {
        base.Awake();
        mFriendDataModel = ModelMgr.GetInstance().GetModel<FriendDataModel>();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        UpdateData();
    }

    void UpdateData()
    {
        Gold.text = PlayerModel.I.gold.ToString();
        Soul.text = PlayerModel.I.soul.ToString();
        Faith.text = PlayerModel.I.faith + "#$41cbe98d$#";
        FreeFaith.text = "+" + PlayerModel.I.faith_free + "#$41cb5192$#";
        FriendCount.text = mFriendDataModel.FollowCount + "/" + mFriendDataModel.FollowMaxNum;
        RoleCount.text = UserModel<RoleModel, RoleConfig>.Count().ToString();
        TrumpCount.text = UserModel<TrumpModel, TrumpConfig>.Count() + "/" + PlayerModel.I.trump_max;
        EquipCount.text = UserModel<MemoryModel, MemoryConfig>.Count() + "/" + PlayerModel.I.equip_max;
    }

    public void DataCharge()
    {
        Utils.Log("DataCharge");
    }

    public void DataWeChatShare()
    {
        Utils.Log("DataWeChatShare");
    }
    public void DataSinaShare()
    {
        Utils.Log("DataSinaShare");
    }
    public void DataWeiboShare()
    {
        Utils.Log("DataWeiboShare");
    }
}
