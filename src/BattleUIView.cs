/*
 * Runs the in-battle HUD. Start registers this view as BattleECS.ECS.UI, syncs the speed button
 * and disables the controls. Update redraws the countdown every frame, and the click handlers
 * write pause, auto and speed choices into GameOption. Trump-skill clicks trigger a trump unit's
 * skill only while the battle is waiting, unpaused and undecided. The repeat controls reflect
 * BattleHelper's repeat count and its stop flag.
 */
using BattleECS;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleUIView : ViewController {
    public UIImage[] BackHeads = new UIImage[0];
    public GameObject UnitBtn;
    public List<BattleUnitInfoUI> Heads = new List<BattleUnitInfoUI>();
    public List<BattleUnitInfoUI> Enemys = new List<BattleUnitInfoUI>();

    public List<BattleUnitInfoUI> Trumps = new List<BattleUnitInfoUI>();

    public int PlayOnIndex = 0;

    public Text Group;
    public Text GroupMax;

    public Text TimeDown;
    private float _timeDown;

    public List<UIImage> BoxIcon;
    public List<Text> BoxCount;

    public GameObject InfoNode;



    public DBText SumDamage;

    public Button BtnOption;
    public SwitchButton BtnAuto;
    public SwitchButton BtnSpeed;
    public SwitchButton BtnPause;

    public GameObject RepeatResume;
    public DBText RepeatCount;
    public GameObject RepeatStop;


    void Start() {
        BattleECS.ECS.UI = this;
        // A speed level of 0 selects the button; the speed click handler maps a selected state
        // back to level 0.
        if(GameOption.BattleSpeedLevel == 0) {
            BtnSpeed.OnSelectedClick();
        } else {
            BtnSpeed.OnNormalClick();
        }
        SetBtnEnabled(false);

        if (BattleHelper.RepeatBattle >= 0)
        {
            UpdateRepeat();
        }
        else {
            RepeatResume.SetActiveEx(false);
            RepeatStop.SetActiveEx(false);
        }
    }

    /// <summary>
    /// Truncates to a whole number. Update rewrites this text from the stage countdown on every
    /// frame, so the value lasts only until the next frame.
    /// </summary>
    public void ResetTimeDown(int v) {
        _timeDown = v;
        TimeDown.text = ((int)_timeDown).ToString();
    }

    public void SetBtnEnabled(bool v) {
        BtnPause.SetEnabled(v);
        BtnSpeed.SetEnabled(v);
        BtnOption.enabled = v;
    }

    public void UpdateSumDamage() {
        SumDamage.SetActiveEx(true);

        BattleEntity boss;
        if(BattleHelper.Type == BattleHelper.BattleType.WorldBossActBattle)
        {
            boss = BattleECS.ECS.EntityManager.WorldBossEntity();
        }
        else
        {
            boss = BattleECS.ECS.EntityManager.BossEntity();
        }
        // Damage dealt is the boss's entry HP minus its current HP value. The world-boss battle
        // reads its own boss entity.
        var v = boss.Unit.entry_hp - BattleECS.ECS.GetParam(boss, BuffType.hp);
        SumDamage.SetValues(v);
    }


    public void OnTrumpSkill1Click() {
        if (BattleECS.ECS.PublicStatus.status != Com_PublicStatus.Type.Wait)
            return;
        var unit = BattleECS.ECS.EntityManager.trumps[0];
        // Fires only when the trump unit exists, has skills, its HP value is at or below 0, the
        // game is not paused and no winner is set. It marks the first none-type skill done,
        // refills HP to the maximum and then disables the buttons.
        if (unit != null && unit.Skills.Count > 0 &&
            BattleECS.ECS.GetParam(unit, BuffType.hp) <= 0 &&
            GameOption.BattlePause == false && BattleECS.ECS.Winner.status == Com_Winner.Status.None) {
            unit.Skills[Com_SkillTrigger.SkillActivityType.none][0].IsWaitDone = true;
            unit.Unit.values[BuffType.hp] = unit.Unit.hp_max;
            BattleECS.ECS.UISystem.ChangePower(unit);

            SetBtnEnabled(false);
        }

    }
    public void OnTrumpSkill2Click() {
        if (BattleECS.ECS.PublicStatus.status != Com_PublicStatus.Type.Wait)
            return;
        var unit = BattleECS.ECS.EntityManager.trumps[1];
        if (unit != null && unit.Skills.Count > 0 &&
             BattleECS.ECS.GetParam(unit, BuffType.hp) <= 0 &&
            GameOption.BattlePause == false && BattleECS.ECS.Winner.status == Com_Winner.Status.None) {
            unit.Skills[Com_SkillTrigger.SkillActivityType.none][0].IsWaitDone = true;
            unit.Unit.values[BuffType.hp] = unit.Unit.hp_max;
            BattleECS.ECS.UISystem.ChangePower(unit);

            SetBtnEnabled(false);
        }

    }

    void Update() {
        TimeDown.text = ((int)BattleECS.ECS.Stage.battleTimeDown).ToString();
    }

    public void __BattleResultViewOpen() {
        base.gameObject.SetActive(false);
    }

    public void SetGroupIndex(int cur, int max) {
        Group.text = cur.ToString();
        GroupMax.text = max.ToString();
    }


    public void OnOptionClick() {
        ViewController.Navigation.OpenViewAsync<BattleOptionView>(false);
    }

    public void OnPauseClick(bool v) {
        // Pause is accepted only while the battle is waiting or in a cut-in; other states ignore
        // the click.
        if (BattleECS.ECS.PublicStatus.status != Com_PublicStatus.Type.Wait && BattleECS.ECS.PublicStatus.status != Com_PublicStatus.Type.Cutin)
            return;

        GameOption.BattlePause = v;
    }
    public void OnSpeedClick(bool v) {
        GameOption.BattleSpeedLevel = v ? 1 : 0;
        // Also stored as the last speed level.
        GameOption.LastBattleSpeedLevel = GameOption.BattleSpeedLevel;
    }



    public void OnAutoClick(bool v) {
        if (BattleECS.ECS.PublicStatus.status != Com_PublicStatus.Type.Wait && BattleECS.ECS.PublicStatus.status != Com_PublicStatus.Type.Cutin)
        {
            return;
        }
        GameOption.BattleAuto = v;
    }

    void UpdateRepeat()
    {
        if (BattleHelper.NextRepeatStop)
        {
            RepeatStop.SetActiveEx(true);
            RepeatResume.SetActiveEx(false);
        }
        else {
            RepeatStop.SetActiveEx(false);
            RepeatResume.SetActiveEx(true);
            // Shows RepeatBattle - 1. A RepeatBattle of 3 displays 2.
            RepeatCount.SetValues(BattleHelper.RepeatBattle - 1);
        }
    }

    public void OnStopRepeatClick()
    {
        // Only sets the flag and refreshes the buttons, so the stop takes effect where
        // BattleHelper reads NextRepeatStop.
        BattleHelper.NextRepeatStop = true;
        UpdateRepeat();
    }

    public void OnResumeRepeatClick()
    {
        BattleHelper.NextRepeatStop = false;
        UpdateRepeat();
    }
}
