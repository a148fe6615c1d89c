using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The town shown by TownModel (the player's own or a friend's): its map, name, level, owner and
/// buildings, and the own town's prosperity and stationed roles. In the own town a building's row
/// shows what its next level costs, and its button levels it up (Build/LevelUp); the town levels
/// up (Town/LevelUp, the Cost of its town_lvup row), is renamed, gets its roles stationed, builds (BuildingView) and visits friends, and on entering
/// shows the friendly points its visitors left; a friend's town lists what its buildings give a
/// visitor (the reward list); the prosperity ranks are open from either.
/// </summary>
public class TownView : ViewController
{
    public TilemapInterface Map;
    public UIText TownName;
    public UIText TownLevel;
    public UIText Owner;
    public UIText Prosperity;
    public UIText Guards;
    public ListRowCell BuildingRow;
    public Button RenameBtn;
    public Button RoleBtn;
    public Button BuildBtn;
    public Button FriendBtn;
    public Button RankBtn;
    public Button RewardBtn;
    public Button LevelUpBtn;

    private readonly List<ListRowCell> mRows = new List<ListRowCell>();
    private List<BuildingModel> mBuildings = new List<BuildingModel>();

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    protected override void Awake()
    {
        base.Awake();
        RenameBtn.onClick.AddListener(() => Navigation.OpenViewAsync<ModifyTownNameView>(false, null));
        RoleBtn.onClick.AddListener(() => Navigation.OpenViewAsync<VELDEBEXRoleEffectView>(true, null));
        BuildBtn.onClick.AddListener(() => Navigation.OpenViewAsync<BuildingView>(false, null));
        FriendBtn.onClick.AddListener(() => Navigation.OpenViewAsync<VELDEBEXFriendView>(false, null));
        RankBtn.onClick.AddListener(() => Navigation.OpenViewAsync<VELDEBEXProsperityRankView>(false, null));
        RewardBtn.onClick.AddListener(OnRewardClick);
        LevelUpBtn.onClick.AddListener(TownRequest.LevelUpTown);
    }

    /// <summary>
    /// Whose town it is is set once the scene switch is done, after the view opened.
    /// </summary>
    void Start()
    {
        RefreshUI();
        if (!TownModel.User.IsFriendTown)
        {
            AlertHelper.OpenTownFriendlyReward();
            RewardModel.HasTownFriendly = false;
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        TownModel town = TownModel.User;
        bool self = !town.IsFriendTown;
        TownName.text = self ? town.town_name : town.friend_town_name;
        TownLvupConfig townUp = ConfigModel<TownLvupConfig>.Get(town.level, true);
        TownLevel.text = "Lv." + town.level + (self && townUp != null ? " next:" + CostText(townUp.Cost) : string.Empty);
        Owner.text = town.username;
        Prosperity.text = self ? PlayerModel.I.town_boom.ToString() : string.Empty;
        List<string> guards = new List<string>();
        foreach (RoleModel role in town.roleEffectlist)
        {
            if (role != null)
            {
                guards.Add(role.GetNickName());
            }
        }
        Guards.text = self ? string.Join(", ", guards.ToArray()) : string.Empty;
        mBuildings = UserModel<BuildingModel, BuildingConfig>.List();
        mBuildings.Sort((a, b) => a.config_id.CompareTo(b.config_id));
        ListRowCell.Show(BuildingRow, mRows, mBuildings.Count, OnBuildingClick);
        for (int i = 0; i < mBuildings.Count; i++)
        {
            BuildingModel building = mBuildings[i];
            Cost cost = building.LevelUpConfig == null ? null : building.LevelUpConfig.BuildCost;
            bool top = building.level >= building.MaxLevel || cost == null;
            string next = !self ? string.Empty : top ? " max" : " next:" + CostText(cost);
            mRows[i].Set(building.Config.build_name, "Lv." + building.level + next, self && !top && building.CanUpgrade() && cost.HaveEnough(1));
        }
        RenameBtn.SetActiveEx(self);
        RoleBtn.SetActiveEx(self);
        BuildBtn.SetActiveEx(self);
        FriendBtn.SetActiveEx(self);
        RewardBtn.SetActiveEx(!self);
        LevelUpBtn.SetActiveEx(self && townUp != null && townUp.Cost.HaveEnough(1));
    }

    private static string CostText(Cost cost)
    {
        List<string> parts = new List<string>();
        foreach (CRUnit unit in cost)
        {
            parts.Add(unit.GetName() + " " + unit.num);
        }
        return string.Join(", ", parts.ToArray());
    }

    /// <summary>
    /// What the friend's buildings give a visitor (their level's VisitReward), once a day.
    /// </summary>
    private void OnRewardClick()
    {
        List<RewardModel> rewards = new List<RewardModel>();
        foreach (BuildingModel building in mBuildings)
        {
            foreach (CRUnit unit in building.LevelUpConfig == null ? new Reward() : building.LevelUpConfig.VisitReward)
            {
                string name = unit.type == CRUnit.Type.faith_free ? "faith" : unit.type.ToString();
                RewardType type = (RewardType)System.Enum.Parse(typeof(RewardType), name);
                rewards.Add(new RewardModel { type = type, id = unit.id, num = unit.num });
            }
        }
        Navigation.OpenViewAsync<VELDEBEXTownRewardListView>(false, ret => (ret as VELDEBEXTownRewardListView).SetModel(rewards));
    }

    private void OnBuildingClick(int index)
    {
        TownRequest.LevelUp(mBuildings[index]);
    }

    void __Town_SetTownName()
    {
        RefreshUI();
    }

    void __Town_LevelUp()
    {
        RefreshUI();
    }

    void __Town_Welfare()
    {
        RefreshUI();
    }

    void __Build_Build()
    {
        RefreshUI();
    }

    void __Build_LevelUp()
    {
        RefreshUI();
    }
}
