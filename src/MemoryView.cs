/*
 * Lists memories in a grid in one of two modes, read from MemoryDataModel in Awake. None shows all
 * owned memories in the model's sort order and opens MemoryInfoView on click. RoleMemory shows the
 * memories from GetRoleMemories, moves the model's current selection to the front and marks it,
 * and on click assigns the memory to the selected role. Sort settings come from LocalData.
 * RefreshUI rebuilds the list, reloads the grid and updates the count and sort labels. OnDestroy
 * resets the view type to None.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

public class MemoryView : ViewController, ITableViewDataSource {
    public UIText MemoryCount;
    public UIText SortText;
    public TableViewController Grid;
    private List<MemoryModel> m_Models;
    private MemoryViewType m_ViewType;
    /// <summary>
    /// Positive means increasing order. The default of -1 from LocalData means decreasing.
    /// </summary>
    private int m_Increase;
    private MemorySortType m_SortType;
    private MemoryModel replacedModel;
    private MemoryDataModel mMemoryDataModel;
    public override ViewQueue MyViewQueue => ViewQueue.NeedCommonView;

    public override AidViewType MyAidType => AidViewType.TopLeft;

    public override string ViewNameStr => TextConfig.Tr(11900010);

    protected override void Awake() {
        base.Awake();
        mMemoryDataModel = ModelMgr.GetInstance().GetModel<MemoryDataModel>();
        m_ViewType = mMemoryDataModel.GetViewType();
        if(m_ViewType != MemoryViewType.None) {
            // The memory currently set is remembered, so it can be moved to the front and marked
            // in RoleMemory mode.
            replacedModel = mMemoryDataModel.CurrentSelectedModel;
        }
        m_SortType = (MemorySortType)LocalData.GetInt(LocalDataType.MemorySortType, 0);
        m_Increase = LocalData.GetInt(LocalDataType.MemoryIncrease, -1);
    }

    public override void RefreshUI() {
        base.RefreshUI();
        ResetData();
        Grid.Reload();
        // Shows the owned count against MemoryConfig.GetMemoryGroupsCount.
        MemoryCount.text = string.Format("{0}/{1}", m_Models.Count, MemoryConfig.GetMemoryGroupsCount);
        // The direction text uses index 0 for increasing and 1 otherwise.
        SortText.text = SortstringConfig.GetString(SortType.MemorySortType, (int)m_SortType) + SortstringConfig.GetString(SortType.UpDown, m_Increase > 0 ? 0 : 1);
    }

    private void ResetData() {
        switch (m_ViewType) {
            case MemoryViewType.None:         
                m_Models = UserModel<MemoryModel, MemoryConfig>.List();
                mMemoryDataModel.Sort(m_Models);
                break;
            case MemoryViewType.RoleMemory:
                m_Models = mMemoryDataModel.GetRoleMemories();
                //替换顺序
                ReplaceOrder();
                break;
            default:
                break;
        }
    }

    private void ReplaceOrder() {
        // Shifts earlier items down one place and puts the replaced model first. For example,
        // [A,B,C,D] with C at index 2 becomes [C,A,B,D]. An index of 0, or -1 when the model is
        // absent, leaves the list unchanged.
        int replacedIndex = m_Models.IndexOf(replacedModel);
        if (replacedIndex > 0) {
            for (int i = replacedIndex; i > 0; i--) {
                m_Models[i] = m_Models[i - 1];
            }
            m_Models[0] = replacedModel;
        }
    }

    #region ITableViewDataSource
    public UnityEngine.Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return MemoryIcon.CellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
        return m_Models.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        MemoryModel model = m_Models[cell.Index];
        (cell as MemoryIcon).SetMemory(model.Config, model == replacedModel);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        switch (m_ViewType)
        {
            case MemoryViewType.None:
                Navigation.OpenViewAsync<MemoryInfoView>(needHistory: true, callback: (ret) =>
                {
                    (ret as MemoryInfoView).SetModel(m_Models[cell.Index], m_Models);
                });
                break;
            case MemoryViewType.RoleMemory:
                // The button's own sound is suppressed and the table's audio played instead.
                cell.ignoreBtnAudio = true;
                table.PlayAudio(0);
                MemoryModel curSelectedModel = m_Models[cell.Index];
                // Taking a memory already worn by a different role asks for confirmation, naming
                // both roles. An unworn memory, or one worn by the selected role, is set at once.
                if (curSelectedModel.Role != null && curSelectedModel.Role != mMemoryDataModel.SelectedRole)
                {
                    string curRoleNickName = curSelectedModel.Role.GetNickName();
                    string selectedRoleNickName = mMemoryDataModel.SelectedRole.GetNickName();
                    AlertHelper.Ask(TextConfig.Tr(11900015, curRoleNickName, selectedRoleNickName),
                        () => mMemoryDataModel.SetRoleMemory(m_Models[cell.Index]));
                }
                else
                {
                    mMemoryDataModel.SetRoleMemory(m_Models[cell.Index]);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// In both modes a long touch opens the detail view with the full list for left and right
    /// browsing.
    /// </summary>
    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        Navigation.OpenViewAsync<MemoryInfoView>(needHistory: true, callback: (ret) =>
        {
            (ret as MemoryInfoView).SetModel(m_Models[cell.Index], m_Models);
        });
    }
    public void Sort()
    {
        // Converts the stored direction into the 0 or 1 index the sort dialog uses. SortConfirm
        // reverses this mapping.
        int Up = m_Increase > 0 ? 0 : 1;
        Navigation.OpenViewAsync<SortView>(needHistory: false, callback: (ret) =>
        {
            (ret as SortView).SetViewInfo
                (SortType.MemorySortType, (int)m_SortType, Up, new UnityAction<int, int>(SortConfirm), SortType.UpDown);
        });
    }

    public void SortConfirm(int sortType, int down)
    {
        m_SortType = (MemorySortType)sortType;
        // down > 0 is stored as -1 (decreasing), anything else as 1. The new settings go to the
        // data model.
        m_Increase = down > 0 ? -1 : 1;
        mMemoryDataModel.SetSortType(m_SortType, m_Increase);
    }
    #endregion

    protected override void OnDestroy() {
        // Restoring None means the next time this view opens, it uses the plain listing unless
        // another mode is set first.
        mMemoryDataModel.SetViewType(MemoryViewType.None);
        base.OnDestroy();
    }

    public override void OnCloseClick() {
        base.OnCloseClick();
    }
    /// <summary>
    /// Closes the view.
    /// </summary>
    private void __Memory_SetMemory() {
        OnCloseClick();
    }
}
