using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The role tab of the story list: one cell per role of the player's that has a story line, with
/// the story it reads next; a click asks the role's story list (Story/StoryList), then StoryView
/// opens on that role, as the role's own story button does.
/// </summary>
public class RoleStoryPage : ViewController, ITableViewDataSource
{
    public TableViewController Grid;
    private readonly List<RoleModel> mRoles = new List<RoleModel>();
    private RoleModel mAsked;

    public override ViewQueue MyViewQueue { get { return ViewQueue.ViewPage; } }

    public override void RefreshUI()
    {
        base.RefreshUI();
        mRoles.Clear();
        foreach (RoleModel role in UserModel<RoleModel, RoleConfig>.List())
        {
            if (StoryModel.GetRoleStory(role.config_id).StoryByStep.Count > 0)
            {
                mRoles.Add(role);
            }
        }
        Grid.Reload();
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return MainStoryIcon.CellSize;
    }

    public int OnCellCountGet(TableViewController table)
    {
        return mRoles.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        StoryModel next = StoryModel.GetRoleStory(mRoles[cell.Index].config_id).Current;
        SubStoryIcon icon = cell as SubStoryIcon;
        icon.name = "Cell" + cell.Index;
        icon.NameText.text = mRoles[cell.Index].Config.role_name + (next != null ? ": " + next.Config.name : string.Empty);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        mAsked = mRoles[cell.Index];
        StoryRequest.GetRoleStoryList(mAsked.id);
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
    }

    private void __Story_StoryList()
    {
        if (mAsked == null || !isActiveAndEnabled)
        {
            return;
        }
        RoleModel role = mAsked;
        mAsked = null;
        Navigation.OpenViewAsync<StoryView>(true, ret => (ret as StoryView).SetModel(role));
    }
}
