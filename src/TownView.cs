using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The town shown by TownModel (the player's own or a friend's): its map, name, level, owner and
/// buildings, and the own town's prosperity. A building with a jump opens what it makes (its row's
/// button). The own town is renamed, gets its roles stationed, builds (BuildingView) and visits
/// friends; the prosperity ranks are open from either.
/// </summary>
public class TownView : ViewController
{
    public TilemapInterface Map;
    public UIText TownName;
    public UIText TownLevel;
    public UIText Owner;
    public UIText Prosperity;
    public ListRowCell BuildingRow;
    public Button RenameBtn;
    public Button RoleBtn;
    public Button BuildBtn;
    public Button FriendBtn;
    public Button RankBtn;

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
    }

    /// <summary>
    /// Whose town it is is set once the scene switch is done, after the view opened.
    /// </summary>
    void Start()
    {
        RefreshUI();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        TownModel town = TownModel.User;
        bool self = !town.IsFriendTown;
        TownName.text = self ? town.town_name : town.friend_town_name;
        TownLevel.text = "Lv." + town.level;
        Owner.text = town.username;
        Prosperity.text = self ? PlayerModel.I.town_boom.ToString() : string.Empty;
        mBuildings = UserModel<BuildingModel, BuildingConfig>.List();
        mBuildings.Sort((a, b) => a.config_id.CompareTo(b.config_id));
        ListRowCell.Show(BuildingRow, mRows, mBuildings.Count, OnBuildingClick);
        for (int i = 0; i < mBuildings.Count; i++)
        {
            BuildingModel building = mBuildings[i];
            mRows[i].Set(building.Config.build_name, "Lv." + building.level + " " + building.state, self && building.Config.Jump.Count > 0);
        }
        RenameBtn.SetActiveEx(self);
        RoleBtn.SetActiveEx(self);
        BuildBtn.SetActiveEx(self);
        FriendBtn.SetActiveEx(self);
    }

    private void OnBuildingClick(int index)
    {
        BuildingModel building = mBuildings[index];
        if (building.Config.Jump.Count > 0)
        {
            NavigateController.JumpTo(building.Config.Jump.Unit);
        }
    }

    void __Town_SetTownName()
    {
        RefreshUI();
    }
}
