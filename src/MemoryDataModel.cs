using System.Collections.Generic;

/// <summary>
/// The memory screen's state: plain list or choosing a card for a role's slot, and the sort
/// order, which is saved locally.
/// </summary>
public class MemoryDataModel : BaseDataModel
{
    public RoleModel SelectedRole;
    public MemoryModel CurrentSelectedModel;
    private int selectedIndex;
    private MemoryViewType viewType = MemoryViewType.None;

    public MemoryViewType GetViewType()
    {
        return viewType;
    }

    public void SetViewType(MemoryViewType type)
    {
        viewType = type;
    }

    /// <summary>
    /// Opens the role's slot for choosing: current is the card in it now, if any.
    /// </summary>
    public void SetSelectingModel(MemoryModel current, RoleModel role, int index)
    {
        CurrentSelectedModel = current;
        SelectedRole = role;
        selectedIndex = index;
        viewType = MemoryViewType.RoleMemory;
    }

    /// <summary>
    /// The cards the selected role may wear: those whose WearRoleIds is empty or names it.
    /// </summary>
    public List<MemoryModel> GetRoleMemories()
    {
        List<MemoryModel> list = MemoryModel.ListWith(m => m.Config != null && (m.Config.WearRoleIds == null
            || m.Config.WearRoleIds.Count == 0 || m.Config.WearRoleIds.Contains(SelectedRole.config_id)));
        Sort(list);
        return list;
    }

    /// <summary>
    /// Puts the card in the selected slot, tells the server, and goes back to the plain list.
    /// </summary>
    public void SetRoleMemory(MemoryModel model)
    {
        model.Wear(SelectedRole, selectedIndex);
        CurrentSelectedModel = model;
        MemoryRequest.SetRoleMemory(SelectedRole, model, selectedIndex);
    }

    public void SetSortType(MemorySortType type, int increase)
    {
        LocalData.SetInt(LocalDataType.MemorySortType, (int)type);
        LocalData.SetInt(LocalDataType.MemoryIncrease, increase);
    }

    /// <summary>
    /// By the saved sort type, ascending when the saved order is above 0; ties by memory id.
    /// </summary>
    public void Sort(List<MemoryModel> list)
    {
        MemorySortType type = (MemorySortType)LocalData.GetInt(LocalDataType.MemorySortType, 0);
        int increase = LocalData.GetInt(LocalDataType.MemoryIncrease, -1) > 0 ? 1 : -1;
        list.Sort((a, b) =>
        {
            int result = type == MemorySortType.RoleId
                ? a.Config.role_id.CompareTo(b.Config.role_id)
                : a.createtime.CompareTo(b.createtime);
            if (result == 0)
            {
                result = a.config_id.CompareTo(b.config_id);
            }
            return result * increase;
        });
    }
}
