/*
 * Shows one memory in detail: its icon, frame, name, description, rarity stars, up to two
 * sub-skill descriptions, the icon of the role wearing it, and a grid of the roles listed in its
 * config's WearRoleIds. SetModel stores the model and an optional sibling list, then SetMemoryInfo
 * redraws every part. The left and right handlers step through that list, wrapping at both ends,
 * and redraw. The grid reads mRoles through the table data source callbacks, so mRoles must be
 * rebuilt before Grid.Reload. Clicking or long-touching a role cell opens RoleInfoView only when a
 * RoleModel exists for that role.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MemoryInfoView : ViewController, ITableViewDataSource
{
    public UIImage Icon;
    public UIImage IconFrame;

    public UIImage Role;
    public UIText MemoryName;
    public GameObject FirstGo;
    public GameObject SecondGo;
    public GameObject RoleGo;

    public UIText FirstDes;
    public UIText SecondDes;

    public UIText MainDes;

    public GameObject EquipAllTipGo;

    public VELDEBEXButton VELDEBEXLeftButton;
    public VELDEBEXButton VELDEBEXRightButton;
    public TableViewController Grid;

    /// <summary>
    /// 通过星星来刻画稀有度
    /// </summary>
    public GameObject StarArea;
    public List<UIImage> Starts;

    protected MemoryModel mModel;
    protected List<MemoryModel> mMemoryModels;
    /// <summary>
    /// Roles from the current memory's WearRoleIds whose config lookup succeeds. SetRoleInfo clears
    /// and rebuilds it on every redraw, and the grid's count, update and click callbacks index into
    /// it.
    /// </summary>
    protected List<RoleConfig> mRoles = new List<RoleConfig>();
    public override ViewQueue MyViewQueue => ViewQueue.NeedCommonView;

    public override AidViewType MyAidType => AidViewType.TopLeft;

    public override string ViewNameStr => TextConfig.Tr(11900008);

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    /// <summary>
    /// list may be null. The arrow buttons then stay hidden, because they show only when the list
    /// holds more than one model.
    /// </summary>
    public void SetModel(MemoryModel model, List<MemoryModel> list = null)
    {
        mModel = model;
        mMemoryModels = list;
        SetMemoryInfo();
    }

    protected void SetMemoryInfo()
    {
        // A null model leaves every widget showing its previous content.
        if (mModel == null)
        {
            return;
        }

        VELDEBEXLeftButton.SetActiveEx(mMemoryModels != null && mMemoryModels.Count > 1);
        VELDEBEXRightButton.SetActiveEx(mMemoryModels != null && mMemoryModels.Count > 1);
        Icon.spriteInfo = mModel.Config.GetFGIcon();
        IconFrame.spriteInfo = mModel.Config.GetMemoryFGFrame();
        Icon.rectTransform.anchoredPosition = mModel.Config.Pos;
        MemoryName.SetText(mModel.Config.name);

        MainDes.SetText(mModel.Config.description);

        SetMemoryStarInfo(mModel.Config);
        SetSkillInfo();
        SetRoleInfo();
    }

    protected void SetSkillInfo()
    {
        // Only the first two sub-skill ids are shown, one per slot. An empty list hides both
        // slots, and ids beyond the second are not displayed.
        if (mModel.Config.SubSkillIds.Count > 0)
        {
            FirstGo.SetActiveEx(true);
            FirstDes.text = ConfigModel<SubSkillConfig>.Get(mModel.Config.SubSkillIds[0]).description;
        }
        else
        {
            FirstGo.SetActiveEx(false);
        }

        if (mModel.Config.SubSkillIds.Count > 1)
        {
            SecondGo.SetActiveEx(true);
            SecondDes.text = ConfigModel<SubSkillConfig>.Get(mModel.Config.SubSkillIds[1]).description;
        }
        else
        {
            SecondGo.SetActiveEx(false);
        }
    }

    protected void SetRoleInfo()
    {
        // A non-null Role means some role wears this memory. Its icon is taken from that role's
        // Decompose.Unit.
        if (mModel.Role != null)
        {
            RoleGo.SetActiveEx(true);
            Role.spriteInfo = mModel.Role.Config.Decompose.Unit.GetIcon();
        }
        else
        {
            RoleGo.SetActiveEx(false);
        }

        mRoles.Clear();
        // Ids whose config lookup returns null are skipped, so mRoles can be shorter than
        // WearRoleIds.
        foreach (int id in mModel.Config.WearRoleIds)
        {
            var roleConfig = ConfigModel<RoleConfig>.Get(id);
            if (roleConfig != null)
            {
                mRoles.Add(roleConfig);
            }
        }

        // When no role resolves, the tip shows and the grid is hidden. Reload runs only when there
        // are cells to fill.
        EquipAllTipGo.SetActiveEx(mRoles.Count <= 0);

        Grid.gameObject.SetActiveEx(mRoles.Count > 0);
        if (mRoles.Count > 0)
        {
            Grid.Reload();
        }
    }

    protected void SetMemoryStarInfo(MemoryConfig config)
    {
        if (config != null)
        {
            StarArea.SetActiveEx(true);
            Starts.ForEach(star =>
            {
                star.SetActiveEx(false);
            });

            int rarity = config.rarity;
            // Active stars are capped at Starts.Count. With four stars and rarity 5, only four
            // show.
            for (int i = 0; i < rarity; i++)
            {
                if (i < Starts.Count)
                {
                    Starts[i].SetActiveEx(true);
                }
            }

            // Even rarity places four slots symmetrically: for example, rarity 2 shows stars 0 and
            // 1 at -15 and 15, while stars 2 and 3 are positioned but stay hidden. Odd rarity
            // centres star 0 and puts stars 1 and 2 at -30 and 30. The even case needs at least
            // four entries in Starts, and the odd case needs three.
            if (rarity % 2 == 0)
            {
                Starts[0].Rect().localPosition = new UnityEngine.Vector3(-15, 0, 0);
                Starts[1].Rect().localPosition = new UnityEngine.Vector3(15, 0, 0);
                Starts[2].Rect().localPosition = new UnityEngine.Vector3(-45, 0, 0);
                Starts[3].Rect().localPosition = new UnityEngine.Vector3(45, 0, 0);
            }
            else
            {
                Starts[0].Rect().localPosition = UnityEngine.Vector3.zero;
                Starts[1].Rect().localPosition = new UnityEngine.Vector3(-30, 0, 0);
                Starts[2].Rect().localPosition = new UnityEngine.Vector3(30, 0, 0);
            }
        }
        else
        {
            StarArea.SetActiveEx(false);
        }
    }

    protected void SetJumpInfo()
    {

    }

    #region 左右切换

    protected bool IsLeftClick = false;
    public void OnLeftClick()
    {
        // If the current model is first, this wraps to the last. With 3 models at index 0, the new
        // index is 2. IndexOf gives -1 when mModel is not in the list, and that also lands on the
        // last entry.
        int index = mMemoryModels.IndexOf(mModel);
        if (index > 0)
        {
            index--;
        }
        else
        {
            index = mMemoryModels.Count - 1;
        }
        mModel = mMemoryModels[index];
        SetMemoryInfo();
    }

    protected bool IsRightClick = false;
    public void OnRightClick()
    {
        // If the current model is last, this wraps to index 0. A -1 from IndexOf also lands on 0,
        // because -1 is less than Count - 1.
        int index = mMemoryModels.IndexOf(mModel);
        if (index < mMemoryModels.Count - 1)
        {
            index++;
        }
        else
        {
            index = 0;
        }
        mModel = mMemoryModels[index];
        SetMemoryInfo();
    }

    #endregion

    public void SwitchMemory()
    {

    }

    /// <summary>
    /// Opens MemoryFullView without a history entry and hands it the model currently shown, once
    /// the view has loaded.
    /// </summary>
    public void OnShowFull()
    {
        Navigation.OpenViewAsync<MemoryFullView>(needHistory: false, callback: (ret) =>
        {
            (ret as MemoryFullView).SetModel(mModel);
        });
        
    }
    #region ITableViewDataSource
    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return RoleIcon.CellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
        return mRoles.Count;
    }

    /// <summary>
    /// Each cell is treated as a MemoryRoleIcon and filled from mRoles at the cell's index.
    /// </summary>
    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as MemoryRoleIcon).SetRole(mRoles[cell.Index]);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        // The owned role is looked up by the config's role_id as a string. When no RoleModel comes
        // back, nothing opens.
        RoleModel roleModel = UserModel<RoleModel, RoleConfig>.Get(mRoles[cell.Index].role_id.ToString());
        if (roleModel != null)
        {
            Navigation.OpenViewAsync<RoleInfoView>(needHistory: true, callback: (ret) =>
            {
                (ret as RoleInfoView).SetModelID(roleModel);
            });
        }
    }
    /// <summary>
    /// Behaves the same as a click.
    /// </summary>
    public void OnCellLongTouch(TableViewController table, TableViewCell cell) {
        RoleModel roleModel = UserModel<RoleModel, RoleConfig>.Get(mRoles[cell.Index].role_id.ToString());
        if (roleModel != null)
        {
            Navigation.OpenViewAsync<RoleInfoView>(needHistory: true, callback: (ret) =>
            {
                (ret as RoleInfoView).SetModelID(roleModel);
            });
        }
    }
    #endregion
}
