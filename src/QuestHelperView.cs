using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The helper pick before a quest battle: one button per player Quest/ChooseHelper offered
/// (QuestRequest.Helpers), or none; the pick starts the battle (QuestRequest.EventBattleStart)
/// with team teamId, the helper's first helper trump and that trump's slot as element.
/// </summary>
public class QuestHelperView : ViewController
{
    public UIText TeamName;
    public Button HelperTemplate;
    public Button NoHelperBtn;

    private int mTeamId;
    private readonly List<Button> mHelpers = new List<Button>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    protected override void Awake()
    {
        base.Awake();
        HelperTemplate.gameObject.SetActiveEx(false);
        NoHelperBtn.onClick.AddListener(() => Choose(null));
    }

    public void SetTeam(int teamId)
    {
        mTeamId = teamId;
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        TeamModel team = TeamModel.GetTeam(mTeamId);
        TeamName.SetText(team == null ? string.Empty : team.team_name);
        List<QuestEventHelper> helpers = QuestRequest.Helpers;
        for (int i = 0; i < helpers.Count; i++)
        {
            QuestEventHelper helper = helpers[i];
            string label = helper.nickname + " Lv" + helper.level;
            foreach (TrumpModel trump in helper.user_trump.Values)
            {
                label += " " + trump.Config.trump_name;
            }
            QuestUI.Item(mHelpers, HelperTemplate, i, "Helper" + helper.user_id, label, () => Choose(helper));
        }
        QuestUI.HideFrom(mHelpers, helpers.Count);
    }

    private void Choose(QuestEventHelper helper)
    {
        QuestRequest.TeamId = mTeamId;
        QuestRequest.Helper = helper;
        QuestRequest.HelperTrump = null;
        QuestRequest.elememt = 0;
        if (helper != null)
        {
            int slot = int.MaxValue;
            foreach (KeyValuePair<int, TrumpModel> pair in helper.user_trump)
            {
                if (pair.Key < slot)
                {
                    slot = pair.Key;
                    QuestRequest.HelperTrump = pair.Value;
                    QuestRequest.elememt = pair.Key - 1;
                }
            }
        }
        QuestRequest.EventBattleStart();
    }

    void __Quest_ChooseHelper()
    {
        RefreshUI();
    }
}
