using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The course of a battle: Preload builds the world from BattleJson, Start puts the units on the
/// screen, BattleBegin starts wave 1; each wave ends when its enemies have fallen, the battle when
/// the last wave is cleared (won) or every role has fallen or the time is out (lost). Then the
/// end-fight call of the battle type goes out and BattleView shows the result on its reply.
/// </summary>
public class System_Progress : BattleECSSystem
{
    /// <summary>Seconds a battle may last.</summary>
    public const float BattleTime = 90f;

    /// <summary>The MonoBehaviour that runs the battle's coroutines.</summary>
    public MonoBehaviour Runner
    {
        get { return BattleScene.Instance; }
    }

    public void Preload()
    {
        ECS.MainTrans = BattleScene.Instance.transform;
        var holder = new GameObject("Preload");
        holder.transform.SetParent(ECS.MainTrans, false);
        holder.AddComponent<ActionEventSendObject>();
        holder.SetActive(false);
        ECS.PreloadTrans = holder.transform;
        ECS.Init();
        foreach (var user in ECS.EntityManager.users.Values)
        {
            ECS.Preload.Preload(user);
        }
        foreach (var wave in ECS.EntityManager.enemys)
        {
            foreach (var enemy in wave.Values)
            {
                ECS.Preload.Preload(enemy);
            }
        }
        foreach (var trump in ECS.EntityManager.trumps)
        {
            ECS.Preload.Preload(trump);
        }
    }

    /// <summary>The scene is loaded: the player's units and the trumps' event receivers go on the screen.</summary>
    public void Start()
    {
        ECS.Stage.battleTimeDown = BattleTime;
        for (int i = 0; i < ECS.EntityManager.trumps.Count; i++)
        {
            var trump = ECS.EntityManager.trumps[i];
            if (trump == null)
            {
                continue;
            }
            // Off the field; the damage log names a skill's owner by position.
            trump.Position = new Com_Transform();
            trump.Position.posIndex = i;
            var go = new GameObject("Trump" + i);
            go.transform.SetParent(ECS.Screen.transform, false);
            trump.TrumpUnit = go.AddComponent<TrumpUnit>();
            trump.TrumpUnit.Entity = trump;
            if (i < 2 && i < ECS.UI.Trumps.Count)
            {
                ECS.UISystem.SetUnitUI(trump, ECS.UI.Trumps[i]);
            }
        }
        Time.timeScale = GameOption.BattleSpeedLevel == 1 ? 2 : 1;
    }

    private void Place(BattleEntity entity)
    {
        entity.Position.position = ECS.Position.GetPos(entity.Team.team, entity.Position.posIndex);
        var unit = ECS.Role.CreateUnit(entity);
        unit.transform.localPosition = entity.Position.position;
        // The skill name tip's text and animator, as the unit prefab has them.
        if (unit.SkillNameTips.transform.childCount == 0)
        {
            var text = new GameObject("Text");
            text.transform.SetParent(unit.SkillNameTips.transform, false);
            text.AddComponent<TextMesh>();
        }
        unit.SkillNameTips.gameObject.GetOrAddComponent<Animator>();
        if (entity.Team.team == 0)
        {
            unit.FaceToRight();
        }
        else
        {
            unit.FaceToLeft();
        }
    }

    /// <summary>The screen shows: the player's units take their places and wave 1 comes.</summary>
    public void BattleBegin()
    {
        foreach (var user in ECS.EntityManager.users.Values)
        {
            Place(user);
            ECS.EntityManager.activeEntitys.Add(user);
        }
        StartWave(0);
    }

    /// <summary>A wave's enemies enter; the battle goes on once its opening talk (if any) is over.</summary>
    private void StartWave(int wave)
    {
        ECS.Stage.wave = wave;
        ECS.Stage.currentBattleConfig = BattleConfig.GetBattleConfig(ECS.BattleId, wave);
        ECS.UI.SetGroupIndex(wave + 1, ECS.Stage.waveCount);
        ECS.PublicStatus.status = Com_PublicStatus.Type.None;
        int i = 0;
        foreach (var enemy in ECS.EntityManager.enemys[wave].Values)
        {
            Place(enemy);
            enemy.Spine.Unit.Entry();
            ECS.EntityManager.activeEntitys.Add(enemy);
            if (i < ECS.UI.Enemys.Count && (enemy.Type.type == Com_TypeData.Com_EntityType.boss || enemy.Type.type == Com_TypeData.Com_EntityType.multyboss))
            {
                ECS.UISystem.SetUnitUI(enemy, ECS.UI.Enemys[i++]);
            }
        }
        if (!BattleView.OpenTalk(1))
        {
            Runner.StartCoroutine(Begin());
        }
    }

    /// <summary>The wave begins the frame after it enters, once the HUD has started (its switches start greyed out).</summary>
    private IEnumerator Begin()
    {
        yield return null;
        OnEventTriggerFinished();
    }

    /// <summary>The wave's opening talk is over (or there was none): the units act.</summary>
    public void OnEventTriggerFinished()
    {
        ECS.PublicStatus.status = Com_PublicStatus.Type.Wait;
        ECS.UI.SetBtnEnabled(true);
    }

    /// <summary>Called each frame by BattleView while the battle runs.</summary>
    public override void Update()
    {
        if (ECS.PublicStatus.status != Com_PublicStatus.Type.Wait || ECS.Winner.status != Com_Winner.Status.None)
        {
            return;
        }
        ECS.Stage.battleTimeDown -= Time.deltaTime;
        if (ECS.Target.Living(0).Count == 0 || ECS.Stage.battleTimeDown <= 0)
        {
            End(false);
            return;
        }
        foreach (var enemy in ECS.EntityManager.enemys[ECS.Stage.wave].Values)
        {
            if (ECS.EntityManager.activeEntitys.Contains(enemy))
            {
                return;
            }
        }
        // Every enemy of the wave has fallen.
        ECS.PublicStatus.status = Com_PublicStatus.Type.None;
        ECS.Buff.ClearBuffsAtWaveEnd();
        if (!BattleView.OpenTalk(2))
        {
            OnWaveEnd();
        }
    }

    /// <summary>The wave's closing talk is over (or there was none): the next wave, or the win.</summary>
    public void OnWaveEnd()
    {
        if (ECS.Stage.wave + 1 < ECS.Stage.waveCount)
        {
            Runner.StartCoroutine(NextWave());
        }
        else
        {
            End(true);
        }
    }

    private IEnumerator NextWave()
    {
        foreach (var user in ECS.Target.Living(0))
        {
            user.Spine.Unit.ShowIdle();
            user.Status.action = Com_Status.Action.Free;
            user.Target.target = null;
        }
        yield return new WaitForSeconds(1f);
        StartWave(ECS.Stage.wave + 1);
    }

    /// <summary>The battle is over: the survivors cheer and the end-fight call of the battle type goes out.</summary>
    public void End(bool win)
    {
        if (ECS.Winner.status != Com_Winner.Status.None)
        {
            return;
        }
        ECS.Winner.status = win ? Com_Winner.Status.Win : Com_Winner.Status.Lose;
        ECS.PublicStatus.status = Com_PublicStatus.Type.End;
        ECS.Buff.ClearBuffsAtBattleEnd();
        ECS.UI.SetBtnEnabled(false);
        GameOption.BattlePause = false;
        Time.timeScale = 1;
        if (!win)
        {
            ECS.Reward.items.Clear();
            ECS.Reward.gold = 0;
            ECS.Reward.soul = 0;
        }
        int idx = 0;
        foreach (var unit in ECS.Target.Living(win ? 0 : 1))
        {
            unit.Spine.Unit.Win(idx, 0.2f * idx++);
        }
        Runner.StartCoroutine(SendEnd(win));
    }

    private IEnumerator SendEnd(bool win)
    {
        yield return new WaitForSeconds(1.5f);
        // 0: the challenger (the player) won.
        int winner = win ? 0 : 1;
        switch (BattleHelper.Type)
        {
            case BattleHelper.BattleType.QuestBattle:
                QuestRequest.EventBattleEnd(winner, null);
                break;
            case BattleHelper.BattleType.EncounterBattle:
                QuestRequest.EventEncounterEnd(winner);
                break;
            case BattleHelper.BattleType.MultyBossBattle:
                MultyBossRequest.BattleFinished(BossDamage());
                break;
            case BattleHelper.BattleType.BossActivityBattle:
                var damage = new Dictionary<int, long>();
                var boss = ECS.EntityManager.BossEntity();
                if (boss != null)
                {
                    damage[boss.Info.config_id] = BossDamage();
                }
                BossActivityRequest.EndFight(damage, BossActivityModel.currActId);
                break;
            case BattleHelper.BattleType.WorldBossActBattle:
                WorldBossActRequest.EndFight(BossDamage(), ModelMgr.GetInstance().GetModel<WorldBossActDataModel>().CacheActID);
                break;
        }
    }

    /// <summary>Hp the boss lost in this fight.</summary>
    private static long BossDamage()
    {
        var boss = BattleHelper.Type == BattleHelper.BattleType.WorldBossActBattle ? ECS.EntityManager.WorldBossEntity() : ECS.EntityManager.BossEntity();
        return boss == null ? 0 : boss.Unit.entry_hp - ECS.GetParam(boss, BuffType.hp);
    }
}
