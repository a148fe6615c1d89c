/*
 * Screen that assigns roles to town slots and totals the production bonuses their skills give.
 * Awake derives, from town level configs, the slot count and the town level that unlocks each
 * slot. ResetData rebuilds the slot list from the town's role list, marks slots open or locked by
 * the current town level, and sums skill effects through AddRoleEffect and AddSkillEffect.
 * RefreshUI then shows those totals and reloads the grid. A tap opens role selection. The chosen
 * role goes through SetVELDEBEXRole, which may first clear the role out of a team, and ends in
 * ConfirmUseRole, which sends the new slot list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VELDEBEXRoleEffectView : ViewController, ITableViewDataSource
{
    public UIText TimeReduceText;
    public UIText SoulAdd;
    public UIText GoldAdd;
    public UIText MeatAdd;
    public UIText VegeAdd;
    public UIText MateAdd;
    public UIText MineAdd;
    public UIText PlanAdd;
    public UIText GemAdd;
    public UIText RuinAdd;
    public UIText PrdTotal;
    public TableViewController Grid;

    private List<TownLvupConfig> levelConfigs = new List<TownLvupConfig>();

    private List<RoleModel> _roles;
    /// <summary>
    /// One flag per slot, sized to maxCount in Awake; true when the town level has reached that
    /// slot's unlock level.
    /// </summary>
    private bool[] _openState;
    /// <summary>
    /// Per-product bonus sums, kept in the same units as the skill values; SetProductInfo divides
    /// them by 10 for display.
    /// </summary>
    private Dictionary<BuildingProductType, int> effectMulti = new Dictionary<BuildingProductType, int>(15);
    private int timeReduce;
    private int TotalPrd;
    private int SoulMulti;
    private int GoldMulti;
    /// <summary>
    /// Maps a slot count to the lowest town level that grants it; slot i (zero-based) unlocks at
    /// countAndLevel[i + 1].
    /// </summary>
    private Dictionary<int, int> countAndLevel = new Dictionary<int, int>(5);
    private string _levelTipFormat;
    private string _levelLockTipFormat;
    private int maxCount = 0;
    private int currentCount = 0;
    /// <summary>
    /// One more than the index of the last open slot; ConfirmUseRole only sends roles from the
    /// first holdCount slots.
    /// </summary>
    private int holdCount = 0;
    /// <summary>
    /// Slot index of the last clicked cell; ConfirmUseRole places the newly chosen role there.
    /// </summary>
    private int roleIndex;
    private RoleModel m_chooseModel;
    protected override void Awake()
    {
        base.Awake();
        // Keeps the lowest town_id per role_stay. For example, configs (town 1, stay 1), (town 3,
        // stay 2) and (town 2, stay 2) give {1: 1, 2: 2} and maxCount 2.
        foreach (TownLvupConfig define in ConfigModel<TownLvupConfig>.Datas.Values)
        {
            if (!countAndLevel.ContainsKey(define.role_stay))
            {
                countAndLevel[define.role_stay] = define.town_id;
            }
            else if (countAndLevel[define.role_stay] > define.town_id)
            {
                countAndLevel[define.role_stay] = define.town_id;
            }
            if (maxCount < define.role_stay)
                maxCount = define.role_stay;
        }
        // Both collections are sized by the largest role_stay, and ResetData always fills _roles
        // to exactly maxCount entries.
        this._roles = new List<RoleModel>(maxCount);
        this._openState = new bool[maxCount];
        this._levelTipFormat = TextConfig.Tr(10200040);
        this._levelLockTipFormat = TextConfig.Tr(10200041);
        this.ResetData();
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.Top;
        }
    }

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.NeedCommonView;
        }
    }

    public override string ViewNameStr
    {
        get
        {
            return "#$54dfe4b5$#";
        }
    }


    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        roleIndex = cell.Index;

        if (!this._openState[cell.Index])
        {
            // A locked slot always has a key for index + 1, because ResetData treats a slot
            // without one as open, so this lookup cannot miss.
            TextChangedView.AddChangedAndShow(string.Format(_levelTipFormat, countAndLevel[roleIndex + 1]));
            return;
        }

        // The selection view calls SetVELDEBEXRole with the picked role.
        ViewController.Navigation.OpenViewAsync<RoleSelectView>(false, delegate (ViewController ret)
        {
            (ret as RoleSelectView).SetCallBack(SetVELDEBEXRole, ChooseRoleFor.Town);
        });
    }

    public void SetVELDEBEXRole(RoleModel model)
    {
        m_chooseModel = model;
        int teamIndex;
        // A role that is already in a team has to leave it before it can work in the town.
        if (TeamModel.RoleInTeam(m_chooseModel, out teamIndex))
        {
            // For team 1 the alert cannot unload the role; OK only reopens the role selection so
            // another role can be picked.
            if (teamIndex == 1)
            {
                AlertHelper.Open(AlertBtnType.OkAndCancel,
                            new string[2] { TextConfig.Tr(10101019), TextConfig.Tr(10102025) },
                              () =>
                              {
                                  ViewController.Navigation.OpenViewAsync<RoleSelectView>(false, delegate (ViewController ret)
                                  {
                                      (ret as RoleSelectView).SetCallBack(SetVELDEBEXRole, ChooseRoleFor.Town);
                                  });
                              }
                              );
            }
            else
            {
                // For other teams, OK unloads the role from its team through RemoveRoleFromTeam.
                AlertHelper.Open(AlertBtnType.OkAndCancel, new string[2] { TextConfig.Tr(10101019), TextConfig.Tr(10102007, m_chooseModel.GetNickName()) }, RemoveRoleFromTeam);
            }
        }
        else
        {
            ConfirmUseRole();
        }
    }

    private void RemoveRoleFromTeam()
    {
        TeamRequest.UnloadRole(m_chooseModel.id);
    }

    /// <summary>
    /// Runs ConfirmUseRole on m_chooseModel, so it relies on that field still holding the role
    /// chosen before RemoveRoleFromTeam.
    /// </summary>
    private void __Team_UnloadRole()
    {
        ConfirmUseRole();
    }

    private void ConfirmUseRole()
    {
        List<RoleModel> req = new List<RoleModel>(holdCount);
        // Choosing a role that already fills a slot removes it from that slot; any other role is
        // put into the clicked slot and replaces whatever was there.
        int index = _roles.IndexOf(m_chooseModel);
        if (index > -1)
        {
            _roles[index] = null;
        }
        else
        {
            _roles[roleIndex] = m_chooseModel;
        }
        // Empty slots are skipped, so the request lists only the assigned roles, in slot order.
        for (int i = 0; i < holdCount; i++)
        {
            if (_roles[i] == null)
                continue;
            req.Add(_roles[i]);
        }
        TownRequest.SetRole(req);
    }

    public int OnCellCountGet(TableViewController table)
    {
        return this._roles.Count;
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        if (!this._openState[cell.Index])
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200038));
            return;
        }

        if (this._roles[cell.Index] == null)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10200039));
            return;
        }

        ViewController.Navigation.OpenViewAsync<RoleInfoView>(true, delegate (ViewController ret)
        {
            (ret as RoleInfoView).SetModelID(_roles[cell.Index]);
        });
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return VELDEBEXRoleIcon.CellSize;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        bool isOpen = _openState[cell.Index];
        if (isOpen)
        {
            (cell as VELDEBEXRoleIcon).SetRole(_roles[cell.Index], _openState[cell.Index], null);
        }
        else
        {
            // As in OnCellClick, a locked slot always has an unlock level to show.
            string lockStr = string.Format(_levelLockTipFormat, countAndLevel[cell.Index + 1]);
            (cell as VELDEBEXRoleIcon).SetRole(_roles[cell.Index], _openState[cell.Index], lockStr);
        }
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();

        this.ResetData();
        this.SetProductInfo();
        this.Grid.Reload();
    }

    private void ResetData()
    {
        // holdCount is not reset here; the loop below overwrites it whenever at least one slot is
        // open.
        currentCount = timeReduce = TotalPrd = SoulMulti = GoldMulti = 0;
        this._roles.Clear();
        List<RoleModel> list = TownModel.User.roleEffectlist;
        int listCount = list.Count;
        int level = TownModel.User.level;
        RoleModel role = null;
        for (int i = 0; i < maxCount; ++i)
        {
            // Slots past the end of the town's role list are padded with null, so the grid always
            // has maxCount cells.
            if (listCount > i)
            {
                role = list[i];
                _roles.Add(role);
                if (role != null)
                {
                    currentCount++;
                }
            }
            else
            {
                _roles.Add(null);
            }
            // A slot with no unlock entry counts as open. For example, with {1: 1, 2: 2} at town
            // level 1, slot 0 is open and slot 1 is locked.
            _openState[i] = !countAndLevel.ContainsKey(i + 1) || countAndLevel[i + 1] <= level;
            if (_openState[i]) holdCount = i + 1;
        }
        // Every product type is reset to zero so that SetProductInfo's lookups and
        // AddSkillEffect's loop over the keys always find each type.
        foreach (BuildingProductType e in Enum.GetValues(typeof(BuildingProductType)))
        {
            effectMulti[e] = 0;
        }
        foreach (RoleModel roleModel in this._roles)
        {
            this.AddRoleEffect(roleModel);
        }
    }

    private void SetProductInfo()
    {
        // Values are in tenths of a percent and integer division truncates, so a timeReduce of 155
        // shows "15%".
        this.TimeReduceText.text = timeReduce / 10 + "%";
        this.SoulAdd.text = SoulMulti / 10 + "%";
        this.GoldAdd.text = GoldMulti / 10 + "%";
        this.MeatAdd.text = (effectMulti[BuildingProductType.Meat] / 10).ToString();
        this.VegeAdd.text = (effectMulti[BuildingProductType.Vegetables] / 10).ToString();
        this.MateAdd.text = (effectMulti[BuildingProductType.Material] / 10).ToString();
        this.MineAdd.text = (effectMulti[BuildingProductType.Metal] / 10).ToString();
        this.PlanAdd.text = (effectMulti[BuildingProductType.Plant] / 10).ToString();
        this.GemAdd.text = (effectMulti[BuildingProductType.Mine] / 10).ToString();
        this.RuinAdd.text = (effectMulti[BuildingProductType.BuildMat] / 10).ToString();
        // The same total appears twice, once raw and once scaled by 0.01, so 250 fills the format
        // with 250 and 2.5.
        this.PrdTotal.text = string.Format(TextConfig.Tr(10300011), this.TotalPrd, this.TotalPrd * 0.01);
    }

    private void AddRoleEffect(RoleModel role)
    {
        if (role == null)
        {
            return;
        }
        foreach (ISkillConfig iSkillConfig in role.finalSkills)
        {
            this.AddSkillEffect(iSkillConfig);
        }
        this.TotalPrd += role.productionAbility;
    }

    private void AddSkillEffect(ISkillConfig iConfig)
    {
        // Only production skills count; a skill of any other config type adds nothing.
        if (iConfig.ConfigType != SkillConfigType.ProductSkill)
        {
            return;
        }
        SubSkillConfig config = iConfig as SubSkillConfig;
        OperationUnit operationUnit = config.PropertyRate.Unit;
        ConditionUnit conditionUnit = config.Condition.Unit;
        int num = operationUnit.value;
        switch (operationUnit.name)
        {
            case BuffType.product_rate:
                // With no condition the rate applies to every product type. The keys are copied
                // into a list first, because writing to the dictionary while enumerating Keys
                // would throw. GoldMulti and SoulMulti are not raised on this path.
                if (conditionUnit == null)
                {
                    foreach (BuildingProductType type in new List<BuildingProductType>(effectMulti.Keys))
                        effectMulti[type] = effectMulti[type] + num;
                }
                else
                {
                    // With a condition, its first value is a building id, and the bonus goes to
                    // that building's product type only.
                    var buildCfg = ConfigModel<BuildingConfig>.Get(conditionUnit.values[0]);
                    var productType = (BuildingProductType)buildCfg.product_type;
                    effectMulti[productType] = effectMulti[productType] + num;
                    switch (productType)
                    {
                        case BuildingProductType.Gold:
                            GoldMulti = GoldMulti + num;
                            break;
                        case BuildingProductType.Soul:
                            SoulMulti = SoulMulti + num;
                            break;
                        default:
                            break;
                    }
                }
                break;
            case BuffType.build_time_rate:
                // Build-time reductions add up across all roles and skills, in the same
                // tenth-percent units.
                timeReduce += num;
                break;
            default:
                return;
        }
    }

    private void __Town_Welfare()
    {
        RefreshUI();
    }

}
