/*
 * Lists every owned role in a grid, sorted by a sort type and direction kept in LocalData across
 * sessions. Awake loads those settings and the data, and RefreshUI fetches the roles again, sorts
 * them, reloads the grid and rewrites the sort and count labels. The role add, update and delete
 * handlers all call RefreshUI. In Browse mode a click opens RoleInfoView with the whole sorted
 * list; in Helper mode it requests the role as helper and the view closes on __User_SetHelper.
 */
using System.Collections.Generic;
using UnityEngine;

//——————————————————————————————————————
//简要描述:    人物列表
//——————————————————————————————————————
public class RoleListView : ViewController, ITableViewDataSource
{
    public GridListController GridListView; // 列表视图
    public UIText             SortText;      //排序方式
    public UIText             RoleCount;      //人物数量
    private int         _index    = 0;         // 当前点击了的role的下标
    private RoleSortType _sortType = RoleSortType.ID_Earliest;   // 当前的排序模式
    List<RoleModel> _models;//数据
    /// <summary>
    /// Sign of the sort direction: a positive value picks UpDown label 0 and any other value picks
    /// label 1; when nothing is saved it is -1.
    /// </summary>
    int _increase = 1; //是否反转
    RoleViewFor m_ViewFor = RoleViewFor.Browse;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }
    public override AidViewType MyAidType
    {
        get { return AidViewType.TopLeft; }
    }
    // 再添加一个视图名称
    public override string ViewNameStr
    {
        get { return TextConfig.Tr(10200002); }
    }

    protected override void Awake()
    {
        base.Awake();

        //上次人物界面配置
        int sortIndex = LocalData.GetInt(LocalDataType.RoleListSortType, 0);
        _sortType = (RoleSortType)sortIndex;   // 当前的排序模式
        //升降序
        _increase = LocalData.GetInt(LocalDataType.RoleListIncrease, -1);
        ResetData();
    }

    public void Sort()
    {
        // Converts the sign into the index SortView uses: positive gives 0, otherwise 1.
        // SortConfirm converts it back.
        int sortType = _increase > 0 ? 0 : 1;
        Navigation.OpenViewAsync<SortView>(false, ret => {
            (ret as SortView).SetViewInfo(SortType.Role, (int)_sortType, sortType, SortConfirm, SortType.UpDown);
        });
    }

    //确定排序
    public void SortConfirm(int sortType, int down)
    {
        // Only stores and saves the choice; the list is sorted again on the next RefreshUI.
        _sortType = (RoleSortType) sortType;
        // A nonzero down flag gives -1 and zero gives 1, matching the mapping in Sort.
        _increase = down > 0 ? -1 : 1;

        //记录选项
        LocalData.SetInt(LocalDataType.RoleListSortType, sortType);
        LocalData.SetInt(LocalDataType.RoleListIncrease, _increase);
    }
    
    public override void RefreshUI()
    {
        base.RefreshUI();
        ResetData();
        GridListView.Reload();
        SortText.text = SortstringConfig.GetString(SortType.Role, (int)_sortType) + SortstringConfig.GetString(SortType.UpDown, _increase > 0 ? 0 : 1);
        // Shows the number of owned roles over the number of valid role configs.
        RoleCount.text = UserModel<RoleModel,RoleConfig>.Count() + "/" + RoleConfig.GetValidCount();
    }

    //重置数据
    void ResetData()
    {
        _models = UserModel<RoleModel, RoleConfig>.List(false);
        RoleModel.SortWith(_sortType, _increase, _models);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        if (m_ViewFor == RoleViewFor.Browse) {
            table.PlayAudio(0);
            ViewController.Navigation.OpenViewAsync<RoleInfoView>(true, ret => {
                var view = ret as RoleInfoView;
                // Passing the same sorted list lets the next and last buttons in RoleInfoView
                // follow the grid order.
                view.SetModelID(_models[cell.Index], _models);
            });
        } else if (m_ViewFor == RoleViewFor.Helper) {
            table.PlayAudio(1);
            // Helper mode plays the second sound and closes only after the helper change comes
            // back.
            PlayerRequest.SetHepler(_models[cell.Index].id);//，即设置助手成功，本地直抛view的__User_SetHelper();
        }
    }

    public void __RoleModelAdd() {
        RefreshUI();
    }
    public void __RoleModelUpdate() {
        RefreshUI();
    }
    public void __RoleModelDelete() {
        RefreshUI();
    }

    // TableView的方法
    public int OnCellCountGet(TableViewController table)
    {
        return _models.Count;
    }

    // 长按到role图标
    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        // A long touch opens the info view in either mode.
        ViewController.Navigation.OpenViewAsync<RoleInfoView>(true, (ret) => {
            var view = ret as RoleInfoView;
			view.SetModelID(_models[cell.Index], _models);
		});

    }

    // 获取role图标的大小
    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        // Every cell is a fixed 170 by 170 square.
        return new Vector2(170f, 170f);
    }

    // 更新role图标
    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        var icon = cell as RoleIcon;
        icon.SetModelInLookUp(_models[cell.Index], _sortType);
    }

    // 供养人数排序
    private void SetRoleSupNum(object o)
    {
        Utils.Log("SetRoleSupNum");
    }

    // 突破人数排序
    private void SetRoleBupNum(object o)
    {
        Utils.Log("SetRoleBupNum");
    }

    // 进化人数排序
    private void SetRoleEupNum(object o)
    {
        Utils.Log("SetRoleEupNum");
    }

    // 转职人数排序
    private void SetRoleEndingNum(object o)
    {
        Utils.Log("SetRoleEndingNum");
    }

    public void SetViewFor(RoleViewFor viewFor)
    {
        m_ViewFor = viewFor;
    }

    private void __User_SetHelper() {
        // 如果是选择助手功能，那么关闭
        if(m_ViewFor == RoleViewFor.Helper) {
            OnCloseClick();
        }
    }
}
