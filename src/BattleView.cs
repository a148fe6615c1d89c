using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle's view: it holds the HUD (UIView), runs the battle each frame, shows the result when
/// the end-fight call answers, and goes back to the map.
/// </summary>
public class BattleView : ViewController
{
    /// <summary>Head slots the HUD has for each side (five positions).</summary>
    private const int Slots = 5;

    public BattleUIView UIView;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.MasterView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    protected override void Awake()
    {
        base.Awake();
        // What the battle prefabs carry and BattleScene uses (the stand-in's blank prefabs lack them): a
        // Canvas on the screen, a Camera on the battle camera and the effect layer, the
        // cut-in stage's component, a unit's hit tint, the floating numbers' lifetime.
        Resources.Load<GameObject>("UI/Battle/View/BattleScreen").GetOrAddComponent<Canvas>();
        Resources.Load<GameObject>("UI/Battle/View/BattleCamera").GetOrAddComponent<Camera>();
        Resources.Load<GameObject>("UI/Battle/View/BattleEffectTrans").GetOrAddComponent<Camera>();
        var cutIn = Resources.Load<GameObject>("UI/Battle/View/CutIn").GetOrAddComponent<BattleCutIn>();
        if (cutIn.Camera == null)
        {
            cutIn.Camera = cutIn.gameObject.GetOrAddComponent<Camera>();
        }
        // A floating number goes away when its animation ends: after a second.
        foreach (var name in new[] { "DamageNormalAnim", "DamageHealthAnim", "DamageMissAnim", "DamageImmunityAnim" })
        {
            Resources.Load<GameObject>("UI/Battle/Unit/" + name).GetOrAddComponent<AutoRelease>();
        }
        // The total damage of a cut-in: its timer and its digits' fade-out.
        var sum = Resources.Load<GameObject>("UI/Battle/Unit/DamageSumAnim").GetComponent<DamageSumAnim>();
        sum.gameObject.GetOrAddComponent<AutoRelease>();
        foreach (var text in sum.Texts)
        {
            text.gameObject.GetOrAddComponent<Animator>();
        }
        // The unit's hit tint, which System_Unit.CreateUnit moves onto the spine.
        var unit = Resources.Load<GameObject>("UI/Battle/Unit/BattleUnit").GetComponent<BattleUnit>();
        unit.SpineNode.gameObject.GetOrAddComponent<Anim.ColorTo>().enabled = false;
        Fill(UIView.Heads, Slots);
        Fill(UIView.Enemys, Slots);
        Fill(UIView.Trumps, 2);
        // The graphics the HUD's switches grey out, and their state.
        foreach (var button in new[] { UIView.BtnAuto, UIView.BtnSpeed, UIView.BtnPause })
        {
            foreach (var b in new[] { button.Normal, button.Selected })
            {
                if (b.image == null)
                {
                    b.image = b.gameObject.GetOrAddComponent<Image>();
                }
            }
        }
        Show(UIView.BtnAuto, GameOption.BattleAuto);
        Show(UIView.BtnPause, GameOption.BattlePause);
        // The option button and the switches' buttons, which the HUD greys out between waves.
        UIView.BtnOption.onClick.AddListener(UIView.OnOptionClick);
        Wire(UIView.BtnAuto, UIView.OnAutoClick);
        Wire(UIView.BtnSpeed, UIView.OnSpeedClick);
        Wire(UIView.BtnPause, UIView.OnPauseClick);
        // The statistics dialog: a row per role, three bars and values a row.
        var stats = Resources.Load<GameObject>(ViewPath.GetViewPath("BattleStatisicView").Replace("Prefabs/", "UI/")).GetComponent<BattleStatisicView>();
        stats.Cells[0].bars = Grow(stats.Cells[0].bars, 3);
        stats.Cells[0].texts = Grow(stats.Cells[0].texts, 3);
        System.Array.Resize(ref stats.Cells, Mathf.Max(stats.Cells.Length, Slots));
    }

    /// <summary>Gives a list of HUD slots count entries, copies of its first.</summary>
    private static void Fill(System.Collections.Generic.List<BattleUnitInfoUI> list, int count)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].gameObject.name = list[0].gameObject.name.TrimEnd('0') + i;
            list[i].gameObject.SetActiveEx(false);
        }
        if (list[0].HpBar.Bar == null)
        {
            // The head's hp bar (a blank prefab this deep has no bar image).
            var bar = new GameObject("Bar");
            bar.transform.SetParent(list[0].HpBar.transform, false);
            list[0].HpBar.Bar = bar.AddComponent<UIImage>();
        }
        while (list.Count < count)
        {
            var copy = Instantiate(list[0].gameObject, list[0].transform.parent);
            copy.name = list[0].gameObject.name.TrimEnd('0') + list.Count;
            list.Add(copy.GetComponent<BattleUnitInfoUI>());
        }
    }

    /// <summary>A switch shows its Selected button when on, its Normal one when off.</summary>
    private static void Show(SwitchButton button, bool on)
    {
        button.Normal.gameObject.SetActive(!on);
        button.Selected.gameObject.SetActive(on);
    }

    private static void Wire(SwitchButton button, UnityEngine.Events.UnityAction<bool> action)
    {
        button.Normal.onClick.AddListener(button.OnNormalClick);
        button.Selected.onClick.AddListener(button.OnSelectedClick);
        button.OnClick.AddListener(action);
    }

    private void Update()
    {
        ECS.Update();
    }

    /// <summary>
    /// Opens the battle talk of the wave (type 1 before it, 2 after it) if the battle_talk table has
    /// one whose condition holds; its end calls back ECS.Progress.
    /// </summary>
    public static bool OpenTalk(int type)
    {
        var wave = ECS.Stage.currentBattleConfig;
        if (wave == null)
        {
            return false;
        }
        foreach (var talk in ConfigModel<BattleTalkConfig>.Datas.Values)
        {
            if (talk.wave_id == wave.wave_id && talk.type == type && (talk.Condition == null || talk.Condition.CanEnter()))
            {
                BubbleAVGView.BattleOpen(talk);
                return true;
            }
        }
        return false;
    }

    private void __Quest_QuestFinish()
    {
        ShowResult();
    }

    private void __Quest_EncounterFinish()
    {
        ShowResult();
    }

    private void __BossAct_EndFight()
    {
        ShowResult();
    }

    private void __Boss_EndFight()
    {
        Navigation.OpenViewAsync<MultyBossFinishedView>(false, ret =>
        {
            (ret as MultyBossFinishedView).Boss = ECS.EntityManager.BossEntity();
        });
    }

    private void __WorldBossAct_EndFight()
    {
        Navigation.OpenViewAsync<WorldBossFinishedView>(false);
    }

    /// <summary>
    /// The result screen: one role cell per role, then the exp animation (the prefab's opening
    /// animation starts it).
    /// </summary>
    private void ShowResult()
    {
        Navigation.OpenViewAsync<BattleResultView>(false, ret =>
        {
            var view = ret as BattleResultView;
            foreach (var key in ECS.EntityManager.users.Keys)
            {
                while (view.RoleCells.Count < key)
                {
                    view.RoleCells.Add(null);
                }
            }
            // The drops' cell (the blank list template is too deep to hold its icon).
            var cell = Loader.GetViewPrefab("Prefabs/Battle/View/BattleResultItemCell", view.ItemTable.transform);
            cell.SetActive(false);
            view.ItemTable.CellTemplate = cell;
            // The buttons the view shows and hides as the result plays.
            AddClick(view.NextBtn, view.OnNextClick);
            AddClick(view.LastBtn, view.OnLastClick);
            AddClick(view.ExitBtn, view.OnQuitClick);
            AddClick(view.VELDEBEXButton.gameObject, view.OnSkipClick);
            view.VELDEBEXStatisticsButton.onClick.AddListener(view.OnBattleStatisticsClick);
            view.VELDEBEXAgainButton.onClick.AddListener(view.OnAgainBattleClick);
            view.Invoke("PlayUserExp", 0.1f);
            if (BattleHelper.RepeatBattle >= 0)
            {
                view.StartCoroutine(Repeat());
            }
        });
    }

    /// <summary>Gives a prefab's array count entries, copies of its first.</summary>
    private static T[] Grow<T>(T[] items, int count) where T : Component
    {
        var list = new System.Collections.Generic.List<T>(items);
        while (list.Count < count)
        {
            list.Add(Instantiate(items[0].gameObject, items[0].transform.parent).GetComponent<T>());
        }
        return list.ToArray();
    }

    private static void AddClick(GameObject go, UnityEngine.Events.UnityAction action)
    {
        go.GetOrAddComponent<Button>().onClick.AddListener(action);
    }

    /// <summary>Repeat mode: the next battle of the run starts by itself unless stopped or the last.</summary>
    private System.Collections.IEnumerator Repeat()
    {
        yield return new WaitForSeconds(3f);
        if (BattleHelper.NextRepeatStop || BattleHelper.RepeatBattle <= 1 || ECS.Winner.status != Com_Winner.Status.Win
            || PlayerModel.I.ap < QuestRequest.BattleCfg.Cost.Unit.num)
        {
            BattleHelper.RepeatBattle = -1;
            BattleHelper.NextRepeatStop = false;
            yield break;
        }
        BattleHelper.RepeatBattle--;
        QuestRequest.Helper = null;
        QuestRequest.elememt = 0;
        QuestRequest.EventBattleStart(null);
    }

    /// <summary>
    /// Back to the map (called by BattleResultView once the helper-follow question is settled). A
    /// property, not a method, so that the Quest/Map reply's "__Quest_Map" broadcast does not reach it.
    /// </summary>
    public System.Action __Quest_Map
    {
        get { return BackToMap; }
    }

    private void BackToMap()
    {
        GameOption.BattlePause = false;
        Time.timeScale = 1;
        NavigateController.SwitchState = SceneSwitchState.BattleToAvgToQuest;
        NavigateController.SwitchScene<MainScene>(true);
    }
}
