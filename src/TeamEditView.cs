/*
 * Keeps the id of one team, reads that team from TeamModel on each redraw, and sends every edit as
 * a full role list and trump list to TeamRequest.SetTeam instead of changing TeamModel directly. A
 * static reference to the live instance lets a trump chosen elsewhere reach this view through
 * ChooseTrump. That reference is set in Awake and cleared in OnDestroy only while it still points
 * to this view.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Edits the battle teams (HomeView, CommonView, TeamChooseView). LeftBtn/RightBtn page through
/// them; a role slot (Role0..Role4) opens RoleSelectView to put a role there (choosing the role
/// already there takes it out); TrumpBtn opens TrumpListView to choose the master trump. Each
/// change is saved at once (TeamRequest.SetTeam) and the team redrawn from the reply.
/// </summary>
public class TeamEditView : ViewController
{
    public const int RoleMax = 5;

    /// <summary>
    /// The instance most recently woken. ChooseTrump saves through it and does nothing while it is
    /// null.
    /// </summary>
    private static TeamEditView current;

    public UIText TeamName;
    public UIText TotalPower;
    public Button RoleTemplate;
    public Button TrumpBtn;
    public Button LeftBtn;
    public Button RightBtn;

    /// <summary>
    /// Team ids run from 1 to TeamModel.GetTeamCount(). Awake starts on the player's main team, or
    /// on team 1 when that id is 0 or below.
    /// </summary>
    private int mTeamId;
    private readonly List<Button> mSlots = new List<Button>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.TopLeft; }
    }

    private TeamModel Team
    {
        get { return TeamModel.GetTeam(mTeamId); }
    }

    protected override void Awake()
    {
        base.Awake();
        current = this;
        mTeamId = PlayerModel.I.main_team_id > 0 ? PlayerModel.I.main_team_id : 1;
        TrumpBtn.onClick.AddListener(OnTrumpClick);
        LeftBtn.onClick.AddListener(() => Page(-1));
        RightBtn.onClick.AddListener(() => Page(1));
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        TeamModel team = Team;
        TeamName.text = string.IsNullOrEmpty(team.team_name) ? mTeamId.ToString() : team.team_name;
        TotalPower.text = team.GetTotalPower().ToString();
        // Builds RoleMax slot buttons from RoleTemplate. Slot i shows the nickname of the team's
        // i-th role, or an empty text past the end of the list.
        TemplateButtons.Show(RoleTemplate, mSlots, "Role", RoleMax, OnRoleClick,
            i => i < team.teamRoles.Count ? team.teamRoles[i].GetNickName() : string.Empty);
        Text trump = TrumpBtn.GetComponentInChildren<Text>(true);
        if (trump == null)
        {
            trump = TrumpBtn.gameObject.AddComponent<UIText>();
        }
        trump.text = team.teamTrumps.Count > 0 ? team.teamTrumps[0].Config.trump_name : string.Empty;
    }

    private void Page(int step)
    {
        int count = TeamModel.GetTeamCount();
        // Wraps around the ids 1..count. With 3 teams, stepping 1 from team 3 gives (3-1+1+3)%3+1
        // = 1, and stepping -1 from team 1 gives (1-1-1+3)%3+1 = 3.
        mTeamId = (mTeamId - 1 + step + count) % count + 1;
        RefreshUI();
    }

    private void OnRoleClick(int slot)
    {
        List<RoleModel> roles = Team.teamRoles;
        RoleModel inSlot = slot < roles.Count ? roles[slot] : null;
        // Config ids of the team's other roles, handed to RoleSelectView as RemoveRoleIds. The
        // role in the clicked slot goes separately as RemoveRole.
        List<int> others = new List<int>();
        foreach (RoleModel role in roles)
        {
            if (role != inSlot)
            {
                others.Add(role.config_id);
            }
        }
        Navigation.OpenViewAsync<RoleSelectView>(false, ret =>
        {
            RoleSelectView view = ret as RoleSelectView;
            view.RemoveRole = inSlot;
            view.RemoveRoleIds = others.ToArray();
            view.SetCallBack(role => OnRoleChosen(slot, role), ChooseRoleFor.Team);
        });
    }

    private void OnRoleChosen(int slot, RoleModel role)
    {
        // Works on a copy, so Team.teamRoles is not touched before saving. Choosing the slot's own
        // role removes it and shifts later roles down. A slot past the end appends, so roles stay
        // packed from slot 0.
        List<RoleModel> roles = new List<RoleModel>(Team.teamRoles);
        if (slot < roles.Count && roles[slot] == role)
        {
            roles.RemoveAt(slot);
        }
        else if (slot < roles.Count)
        {
            roles[slot] = role;
        }
        else
        {
            roles.Add(role);
        }
        Save(roles, Team.teamTrumps);
    }

    private void OnTrumpClick()
    {
        TrumpModel.TrumpFor = TrumpChooseFrom.Team;
        Navigation.OpenViewAsync<TrumpListView>(true);
    }

    /// <summary>
    /// The trump chosen in TrumpInfoView becomes the master trump of the team being edited.
    /// </summary>
    public static void ChooseTrump(TrumpModel trump)
    {
        if (current != null)
        {
            // Replaces the whole trump list with this single trump and keeps the current roles.
            current.Save(current.Team.teamRoles, new List<TrumpModel> { trump });
        }
    }

    private void Save(List<RoleModel> roles, List<TrumpModel> trumps)
    {
        TeamRequest.SetTeam(mTeamId, roles, trumps);
    }

    private void __Team_SetTeam()
    {
        RefreshUI();
    }

    protected override void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
        base.OnDestroy();
    }
}
