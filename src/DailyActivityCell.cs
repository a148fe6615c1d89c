/*
 * Fills one row of the daily activity list from a DailyActivityModel and sends its jump button to
 * the matching screen. SetModel writes the icon, name, description and remaining days, then
 * SetJumpBtnActive decides whether the button shows and whether it is enabled. Jump closes the
 * owning view and navigates by the activity's category, which is the type divided by 100, with
 * sub-type and open_id picking the exact target. The SourceUnit built while setting up the button
 * for map sub-types 2 and 3 is the one Jump later uses, so SetModel must run before Jump.
 */
using UnityEngine;

/// <summary>
/// 每日活动cell
/// </summary>
public class DailyActivityCell : TableViewCell
{ 
    public static readonly Vector2 CellSize = new Vector2(660, 140);

    public UIImage activityIcon;
    public VELDEBEXText activityName;
    public DBText activityTime;
    public VELDEBEXText activityContent;
    public VELDEBEXButton jumpBtn;

    /// <summary>
    /// Built only for map sub-types 2 and 3 and kept so Jump reuses the same unit that decided the
    /// button's enabled state.
    /// </summary>
    private SourceUnit unit;

    private DailyActivityModel m_Model;

    public void SetModel(DailyActivityModel model)
    {
        m_Model = model;
        activityIcon.spriteInfo = model.GetIcon();
        activityName.text = model.GetActivityName();
        activityContent.text = model.GetActivityDescription();
        activityTime.SetValues(GameTimeTool.GetRestDay(model.end_time));

        SetJumpBtnActive();
    }

    /// <summary>
    /// 设置跳转按钮状态
    /// </summary>
    private void SetJumpBtnActive()
    {
        // Integer division keeps the hundreds: type 107 gives 1, the same category as any type
        // from 100 to 199.
        var type = (DailyActivityData.ActivityType)(m_Model.type / 100);
        if (type == DailyActivityData.ActivityType.Map)
        {
            // The button hides for sub-type 0 unless the type is 107, which OpenMap handles
            // separately.
            jumpBtn.SetActiveEx(m_Model.son_type != 0 || m_Model.type == 107);
            if (m_Model.son_type == 1)
            {
                // Sub-type 1 is enabled only when the map with id open_id is open; sub-type 4
                // first maps the encounter id to its map_id and checks that map instead.
                jumpBtn.SetEnabled(UserModel<MapModel, MapConfig>.Get(m_Model.open_id).isOpen);
            }
            else if (m_Model.son_type == 2)
            {
                unit = new SourceUnit();
                unit.sourceType = SourceType.source_map_explore;
                unit.values.Add(m_Model.open_id);
                jumpBtn.SetEnabled(unit.CanJump());
            }
            else if (m_Model.son_type == 3)
            {
                unit = new SourceUnit();
                unit.sourceType = SourceType.source_map_event;
                unit.values.Add(m_Model.open_id);
                jumpBtn.SetEnabled(unit.CanJump());
            }
            else if (m_Model.son_type == 4)
            {
                var map_id = ConfigModel<MapEncounterConfig>.Get(m_Model.open_id, true).map_id;
                jumpBtn.SetEnabled(UserModel<MapModel, MapConfig>.Get(map_id).isOpen);
            }
        }
        else
        {
            jumpBtn.SetActiveEx(true);
        }
    }

    /// <summary>
    /// 跳转按钮
    /// </summary>
    public void Jump()
    {
        // The owning view closes before navigating, so the target screen opens on its own.
        tableViewController.View.OnCloseClick();
        switch ((DailyActivityData.ActivityType)(m_Model.type / 100))
        {
            case DailyActivityData.ActivityType.Map:
                OpenMap();
                break;
            case DailyActivityData.ActivityType.Town:
                // An open_id of 0 means no specific target: the town itself opens here, and the
                // role list for the Role case, instead of one building or role.
                if (m_Model.open_id == 0)
                {
                    VELDEBEXTownHelper.JumpToTown(null);
                }
                else
                {
                    VELDEBEXTownHelper.JumpSourceBuilding(m_Model.open_id, JumpSourceBuildingFrom.Item);
                }
                break;
            case DailyActivityData.ActivityType.Role:
                if (m_Model.open_id == 0)
                {
                    ViewController.Navigation.SwitchView<RoleListView>(null);
                }
                else
                {
                    ViewController.Navigation.OpenViewAsync<RoleFeedView>(true, (ret) =>
                    {
                        (ret as RoleFeedView).SetModel(UserModel<RoleModel, RoleConfig>.Get(m_Model.open_id));
                    });
                }
                break;
            case DailyActivityData.ActivityType.Task:
                OpenTask();
                break;
            default:
                break;
        }
    }

    private void OpenMap()
    {
        if (m_Model.son_type == 1)
        {
            QuestView.OpenView(m_Model.open_id);
        }
        else if (m_Model.son_type == 2)
        {
            unit.Jump();
        }
        else if (m_Model.son_type == 3)
        {
            unit.Jump();
        }
        else if (m_Model.son_type == 4)
        {
            var map_id = ConfigModel<MapEncounterConfig>.Get(m_Model.open_id, true).map_id;
            QuestView.OpenView(map_id);
        }
        else if (m_Model.type == 107)
        {
            ViewController.Navigation.OpenViewAsync<TrumpListView>(true, (ret) => {
                (ret as TrumpListView).TagHeader.TabIndex = 3;
            });
        }
    }

    private void OpenTask()
    {
        // The mission view opens inside the GetTaskList callback, after the tab model is
        // initialized, so its tabs are built once the task list has arrived.
        ModelMgr.GetInstance().GetModel<MissionTabDataModel>().Initialization();
        MissionRequest.GetTaskList(() => {
            ViewController.Navigation.OpenViewAsync<MissionListView>(true, (ret) => {
                (ret as MissionListView).CreateTabControl();
            });
        });
    }
}
