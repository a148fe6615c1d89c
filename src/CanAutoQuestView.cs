/*
 * Lets the player pick a map point, a free role and a run length, each from a list of buttons
 * cloned from a template. Every click stores its choice in a field and calls RefreshUI again,
 * which rebuilds all three lists, the reward lines, the summary line and the start button's
 * visibility. SetMapType must be called before the first refresh, since the point filter compares
 * against mMapType. Starting an exploration sets QuestRequest's static fields and sends the
 * request; the Quest/AutoQuest message then closes the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts an auto exploration (Quest/AutoQuest): a point of this map type that allows it
/// (autoquest_type above 0), is open, fully explored and not running; a role that is free; a run
/// length of game_config MapExploreTime (seconds, shortest first). The point's rewards show the
/// quest ability each needs against the chosen role's.
/// </summary>
public class CanAutoQuestView : ViewController
{
    public UIText ChoiceText;
    public UIText RewardText;
    public Button PointTemplate;
    public Button RoleTemplate;
    public Button TimeTemplate;
    public Button StartBtn;

    private MapType mMapType;
    private MapExploreModel mPoint;
    private RoleModel mRole;
    /// <summary>
    /// -1 means no run length chosen yet; otherwise it is an index into RunTimes().
    /// </summary>
    private int mTimeIndex = -1;
    private readonly List<Button> mPoints = new List<Button>();
    private readonly List<Button> mRoles = new List<Button>();
    private readonly List<Button> mTimes = new List<Button>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        // The templates stay hidden, and only their clones are shown.
        PointTemplate.gameObject.SetActiveEx(false);
        RoleTemplate.gameObject.SetActiveEx(false);
        TimeTemplate.gameObject.SetActiveEx(false);
        StartBtn.onClick.AddListener(OnStartClick);
    }

    public void SetMapType(MapType mapType)
    {
        mMapType = mapType;
    }

    /// <summary>
    /// Run lengths in seconds, shortest first; a run's time_index indexes this list.
    /// </summary>
    public static List<int> RunTimes()
    {
        List<int> times = new List<int>();
        foreach (string key in ConfigModel<GameConfigConfig>.User.MapExploreTime.Keys)
        {
            // The keys are strings. Because ToInt is used, a key such as "3600" becomes 3600, and
            // a key that is not a number becomes 0, which sorts first.
            times.Add(key.ToInt());
        }
        // Sorting gives a stable order, so the same index means the same length across refreshes
        // and in the request.
        times.Sort();
        return times;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        List<MapExploreModel> points = MapExploreModel.ListWith(p =>
        {
            MapConfig map = ConfigModel<MapConfig>.Get(p.Config.map_id);
            return map != null && map.map_type == (int)mMapType && p.Config.autoquest_type > 0 && p.isOpen && p.IsFinished()
                && !AutoQuestModel.AutoQuestDict.ContainsKey(p.config_id);
        });
        for (int i = 0; i < points.Count; i++)
        {
            MapExploreModel point = points[i];
            QuestUI.Item(mPoints, PointTemplate, i, "Point" + point.config_id, Mark(point == mPoint) + point.Config.explore_tag + " " + point.Config.explore_name,
                () => { mPoint = point; RefreshUI(); });
        }
        // Buttons past points.Count are left over from a longer list shown earlier.
        QuestUI.HideFrom(mPoints, points.Count);

        List<RoleModel> roles = RoleModel.ListWith(r => r.usedFor == RoleUseFor.None && !AutoQuestModel.RoleInAutoQuest(r.id));
        for (int i = 0; i < roles.Count; i++)
        {
            RoleModel role = roles[i];
            QuestUI.Item(mRoles, RoleTemplate, i, "Role" + role.id, Mark(role == mRole) + role.Config.role_name + " " + role.questAbility,
                () => { mRole = role; RefreshUI(); });
        }
        QuestUI.HideFrom(mRoles, roles.Count);

        List<int> times = RunTimes();
        for (int i = 0; i < times.Count; i++)
        {
            // A copy is taken because the lambda would otherwise capture the loop variable and see
            // its final value, times.Count.
            int index = i;
            QuestUI.Item(mTimes, TimeTemplate, i, "Time" + i, Mark(i == mTimeIndex) + GameTimeTool.GetCDTimeStr(times[i]),
                () => { mTimeIndex = index; RefreshUI(); });
        }
        QuestUI.HideFrom(mTimes, times.Count);

        string rewards = string.Empty;
        if (mPoint != null)
        {
            foreach (CRUnit unit in mPoint.Config.Reward)
            {
                rewards += unit.GetName() + " x" + unit.num;
                if (unit.autoquest > 0)
                {
                    // For example, a reward that needs 5 shows " (5)" when the chosen role's
                    // ability is 5 or more. It shows " (5 !)" when the ability is 4 or when no
                    // role is chosen.
                    rewards += " (" + unit.autoquest + (mRole != null && mRole.questAbility >= unit.autoquest ? ")" : " !)");
                }
                rewards += "\n";
            }
        }
        RewardText.SetText(rewards);
        ChoiceText.SetText((mPoint == null ? "-" : mPoint.Config.explore_name) + " / " + (mRole == null ? "-" : mRole.Config.role_name)
            + " / " + (mTimeIndex < 0 ? "-" : GameTimeTool.GetCDTimeStr(times[mTimeIndex])));
        // The button is hidden until all three choices are made, and also whenever
        // AutoQuestModel.CheckQuestMax() returns true.
        StartBtn.gameObject.SetActiveEx(mPoint != null && mRole != null && mTimeIndex >= 0 && !AutoQuestModel.CheckQuestMax());
    }

    private static string Mark(bool chosen)
    {
        return chosen ? "> " : string.Empty;
    }

    private void OnStartClick()
    {
        // Choices are checked again here because the button's visibility was set at the last
        // refresh.
        if (mPoint == null || mRole == null || mTimeIndex < 0)
        {
            return;
        }
        // SetAutoQuest takes no arguments and reads these static fields, so they must be set
        // first.
        QuestRequest.explore_id = mPoint.config_id;
        QuestRequest.role_id = mRole.id;
        QuestRequest.time_index = mTimeIndex;
        QuestRequest.SetAutoQuest();
    }

    void __Quest_AutoQuest()
    {
        OnCloseClick();
    }
}
