/*
 * Pop-up for picking a role, where the purpose is set by ChooseRoleFor. SetCallBack must come
 * first: it stores the callback, sets current and loads this purpose's saved sort settings for the
 * current user. ResetData filters out roles listed in RemoveRoleIds and applies purpose-specific
 * rules, then freshRolePannel sorts the result and pins RemoveRole at the front. One instance
 * feeds two tables, told apart by whether the table object is named "HTableView" (roles) or not
 * (sort options). Start slides the panel in, and OnCloseClick slides it out, closes the view and
 * saves the sort settings, with _closeing blocking input while a slide runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AVG;

//——————————————————————————————————————
//简要描述:    人物选择列表
//——————————————————————————————————————
public class RoleSelectView : ViewController, ITableViewDataSource
{
    private Action<RoleModel> _chooseCallBack;
    private ChooseRoleFor _chooseFor;
    public HListController RoleView;
    public GridListController SortOptionView;
    public DBText CondMask;
    public UIText OptionTxt;
    public UIText SortTxt;
    public UIImage Mask;
    public Transform AniTrans;
    public RoleModel RemoveRole;
    public GameObject OptionPannel;

    //筛选
    private int[] _remove_role_ids = new int[0]; //筛选（已经选择的角色，重复选择提示）

    public int[] RemoveRoleIds
    {
        get
        {
            return _remove_role_ids;
        }
        set
        {
            _remove_role_ids = value;
        }
    }
    List<RoleModel> _models;
    int m_roleIndex = -1;
    private RoleModel m_chooseModel;
    private RoleSortType _sortType;
    private List<RoleSortType> _optionModels =new List<RoleSortType>();
    int _increase = -1;

    /// <summary>
    /// Starts true so that OnCloseClick is ignored until the slide-in finishes and Start's guard
    /// runs the slide-in.
    /// </summary>
    bool _closeing = true;//是否正在打开或关闭

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    // 设置类型为弹出界面
    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public static RoleSelectView current { get; private set; }

    void SetSort()
    {
        switch (_chooseFor) {
            case ChooseRoleFor.Quest:
                // Keys are per purpose and per user. Quest and Boudoir use their own fallback sort
                // values, the others use the overload's default, and every direction falls back to
                // -1.
                _sortType = (RoleSortType)LocalData.GetInt(LocalDataType.QuestChooseRoleSortType, PlayerModel.I.user_id, 10);
                _increase = LocalData.GetInt(LocalDataType.QuestChooseRoleIncrease, PlayerModel.I.user_id, -1);
                break;
            case ChooseRoleFor.Team:
                _sortType = (RoleSortType)LocalData.GetInt(LocalDataType.TeamChooseRoleSortType, PlayerModel.I.user_id);
                _increase = LocalData.GetInt(LocalDataType.TeamChooseRoleIncrease, PlayerModel.I.user_id, -1);
                break;
            case ChooseRoleFor.Town:
                _sortType = (RoleSortType)LocalData.GetInt(LocalDataType.TownChooseRoleSortType, PlayerModel.I.user_id);
                _increase = LocalData.GetInt(LocalDataType.TownChooseRoleIncrease, PlayerModel.I.user_id, -1);
                break;
            case ChooseRoleFor.Boudoir:
                _sortType = (RoleSortType) LocalData.GetInt(LocalDataType.BoudoirChooseRoleSortType, PlayerModel.I.user_id, 13);
                _increase = LocalData.GetInt(LocalDataType.BoudoirChooseRoleIncrease, PlayerModel.I.user_id, -1);
                break;
        }
    }

    /// <summary>
    /// Writes back to the same per-purpose keys SetSort reads; it is called only after the
    /// slide-out finishes.
    /// </summary>
    void SortConfirm()
    {
        switch (_chooseFor) {
            case ChooseRoleFor.Quest:
                LocalData.SetInt(LocalDataType.QuestChooseRoleSortType, PlayerModel.I.user_id, (int)_sortType);
                LocalData.SetInt(LocalDataType.QuestChooseRoleIncrease, PlayerModel.I.user_id, _increase);
                break;
            case ChooseRoleFor.Team:
                LocalData.SetInt(LocalDataType.TeamChooseRoleSortType, PlayerModel.I.user_id, (int)_sortType);
                LocalData.SetInt(LocalDataType.TeamChooseRoleIncrease, PlayerModel.I.user_id, _increase);
                break;
            case ChooseRoleFor.Town:
                LocalData.SetInt(LocalDataType.TownChooseRoleSortType, PlayerModel.I.user_id, (int)_sortType);
                LocalData.SetInt(LocalDataType.TownChooseRoleIncrease, PlayerModel.I.user_id, _increase);
                break;
            case ChooseRoleFor.Boudoir:
                LocalData.SetInt(LocalDataType.BoudoirChooseRoleSortType, PlayerModel.I.user_id, (int)_sortType);
                LocalData.SetInt(LocalDataType.BoudoirChooseRoleIncrease, PlayerModel.I.user_id, _increase);
                break;
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        // resort list
        ResetData(); // do resort datas
    }

    void ResetData()
    {
        if (_chooseFor == ChooseRoleFor.Quest)
        {
            MapExploreModel _model = UserModel<MapExploreModel, MapExploreConfig>.Get(QuestRequest.explore_id);
            // Quest picks exclude removed ids and roles that fail the current explore's condition;
            // if none remain, CondMask lists the conditions joined by commas.
            _models = UserModel<RoleModel, RoleConfig>.ListWith(o => { return Array.IndexOf(RemoveRoleIds, o.config_id) == -1 && RoleHelper.IsMatchCondition(o, _model.Config.ConditionExplore); } );
            if (_models.Count == 0)
            {
                CondMask.SetActiveEx(true);
                CondMask.SetValues(_model.Config.ConditionExplore.GetConditionDes(","));
            }
            else
                CondMask.SetActiveEx(false);
        }
        else if (_chooseFor == ChooseRoleFor.Boudoir)
        {
            // Boudoir picks also require star 1 and a config with touch_mode_enable set to 1.
            _models = UserModel<RoleModel, RoleConfig>.ListWith(o => { return Array.IndexOf(RemoveRoleIds, o.config_id) == -1 && o.star==1&&o.Config.touch_mode_enable==1; } );
             Mask.SetActiveEx(false);
        }
        else
        {
            _models = UserModel<RoleModel, RoleConfig>.ListWith(o => { return Array.IndexOf(RemoveRoleIds, o.config_id) == -1;  } );
        }
        
        freshRolePannel();
    }
    
    //刷新人物排序
    void freshRolePannel()
    {
        OptionTxt.text = SortstringConfig.GetString(SortType.Role, (int)_sortType);
        SortTxt.text = SortstringConfig.GetString(SortType.UpDown, _increase > 0? 0:1);
        RoleModel.SortWith(_sortType, _increase, _models);

        //移除的置顶
        if (RemoveRole!= null)
        {
            // After sorting, RemoveRole is moved to the front; for example, [A, B, R] becomes [R,
            // A, B].
            int RemoveIndex = _models.IndexOf(RemoveRole);
            _models.RemoveAt(RemoveIndex);
            _models.Insert(0,RemoveRole);
        }

        RoleView.Reload();
    }
    
    private void ResetOptionData()
    {
        _optionModels.Clear();
        // Every RoleSortType value becomes an option, in enum order, and the list is cleared first
        // so reopening does not duplicate them.
        var values = Enum.GetValues(typeof(RoleSortType));
        foreach (RoleSortType value in values)
        {
            _optionModels.Add(value);
        }
    }

    // 获取Cell的宽度
    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        // The role strip is the table named "HTableView"; any other table is the sort option list.
        if (table.gameObject.name == "HTableView") {
            return new Vector2(140f, 180f);
        } else  {
            return new Vector2(260f, 75f);
        }
    }

    // 设置Cell的数量
    public int OnCellCountGet(TableViewController table)
    {
        if (table.gameObject.name == "HTableView") {
            if(_models == null) return 0;
            return _models.Count;
        }
        if (_optionModels == null) return 0;
        return _optionModels.Count;
    }

    // 给Cell赋值
    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        if (table.gameObject.name == "HTableView") {
            var icon = cell as RoleIcon;
            // Role icons are scaled to 0.8 to fit the 140 by 180 cells.
            icon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            var model = _models[cell.Index];
            icon.SetModelInChooseRole(model, _sortType, RemoveRole == model);
        } else  {
            var sort = cell as SortOption;
            var model = _optionModels[cell.Index];
            sort.SetModel(model);
        }
    }

    // 点击Cell
    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        if (table.gameObject.name == "HTableView") {
            m_roleIndex = cell.Index;
            m_chooseModel = _models[cell.Index];
            CheckRoleState();
            
            // Picking the pinned role plays sound 1, any other role sound 0.
            if (RemoveRole == m_chooseModel) {
                table.PlayAudio(1);
            } else {
                table.PlayAudio(0);
            }
        } else  {
            // Choosing an option keeps the current direction, sorts again and hides the option
            // panel.
            _sortType = _optionModels[cell.Index];
            freshRolePannel();
            OnCloseOptionSelect();
        }
    }

	void CheckRoleState()
	{
        ConfirmChooseRole();
	}

    void ConfirmChooseRole()
    {
        // Non-Boudoir picks start the slide-out, then the callback runs at once without waiting
        // for the slide. Boudoir stays open so more picks can be made.
        if (_chooseFor != ChooseRoleFor.Boudoir)
        {
            OnCloseClick();
        }
        if (_chooseCallBack != null) {
            _chooseCallBack(m_chooseModel);
        }
    }

    // 长按Cell
    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {
        // Long touch does nothing for Boudoir. Otherwise the pop-up closes and RoleInfoView opens
        // with no list, so its switch buttons stay hidden.
        if(_chooseFor == ChooseRoleFor.Boudoir)return;
        if (table.gameObject.name == "HTableView") {
            Navigation.CloseView();
            Navigation.OpenViewAsync<RoleInfoView>(true, ret => {
                var view = ret as RoleInfoView;
                view.SetModelID(_models[cell.Index]);
            });
        }
    }

    // 点击了关闭，播放滑动效果后关闭
    public override void OnCloseClick()
    {
        // Setting the flag right away makes repeat taps do nothing during the slide-out; the real
        // close and the settings save happen when it ends.
        if (!_closeing) {
            _closeing = true;

            var aniMoveBack = new ActMoveTo() {
                end    = new Vector3(0f, -150f),
                time = 0.3f,
                onEnd = () => {
                    base.OnCloseClick();
                    SortConfirm();
                }
            };
            aniMoveBack.run(AniTrans.gameObject);
        }
    }

    void Start()
    {
        // Slides the panel to the origin over 0.3 s, then clears the flag so closing and input
        // work.
        if (_closeing) {
            var aniMoveIn = new ActMoveTo() {
                end = new Vector3(0f, 0f),
                time = 0.3f,
                onEnd = () => {
                    _closeing = false;
                }
            };

            aniMoveIn.run(AniTrans.gameObject);
        }
    }

    public bool IsMoving() {
        return _closeing;
    }

    /*
         * 排序选择
         */
    public void OptionSelect()
    {
        OptionPannel.gameObject.SetActiveEx(true);
        ResetOptionData();
        SortOptionView.Reload();
    }

    public void SortSelect()
    {
        // Flips the direction between 1 and -1 and sorts again right away.
        _increase*= -1;
        freshRolePannel();
    }

    public void OnCloseOptionSelect()
    {
        OptionPannel.gameObject.SetActiveEx(false);
    }

    // 通过callback对象直接回调
    public void SetCallBack(Action<RoleModel> callback, ChooseRoleFor chooseRoleFor)
    {
        _chooseCallBack = callback;
        _chooseFor = chooseRoleFor;
        current = this;
        SetSort();
    }

    public ChooseRoleFor GetChooseFor()
    {
        return _chooseFor;
    }

    // 镇守状态改变
    void __Town_Welfare()
    {
        // A town welfare change closes the pop-up unless it is hidden.
        if (!Hided) {
            OnCloseClick();
        }
    }
}
