/*
 * Health bar that eases a displayed value toward the entity's real hp each frame and draws it as
 * an image fill or, without an image, a scaled sprite. InitUnit must run first, since Update does
 * nothing until it sets the unit.
 */
using Anim;
using Cysharp.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleUnitHp : MonoBehaviour
{
    public UIImage Bar;
    public UISpriteRenderer Bar2;
    public FadeTo fade;
    public FadeTo fade2;
    public Transform BarPar;
    public Transform BuffPar;
    public DBText HpText;

    /// <summary>
    /// Displayed values; cur moves toward the real hp over several frames.
    /// </summary>
    private double max;
    private double cur;
    public bool FadeEnabled =true;

    Com_UnitData _unit;

    public BattleEntity Entity;


    void Start()
    {
        // Fades stay off until ChangeHp replays them.
        if (fade != null && FadeEnabled)
        {
            fade.enabled = false;
            fade2.enabled = false;
        }
    }

    public void InitUnit(Com_UnitData unit)
    {
        _unit = unit;
        max = unit.hp_max;
        cur = max;
        UpdateBar();
    }

    public void UpdateBuffs()
    {

    }

    public void ChangeHp()
    {
        if (fade != null && FadeEnabled)
        {
            fade.Replay();
            fade2.Replay();
        }
    }

    void Update()
    {
        if (_unit == null)
            return;

        long val = BattleECS.ECS.GetParam(Entity, BuffType.hp);
        if (cur < val)
        {
            // Steps a tenth of the gap, at least 1: from 1000 toward 500, cur goes 950, 905, 864.5
            // and so on.
            cur += Mathf.Max(1, ((float)(val - (long)cur)) / 10);
            if (cur > _unit.values[BuffType.hp])
            {
                cur = _unit.values[BuffType.hp];
            }
            UpdateBar();
        }
        if (cur > val)
        {
            cur -= Mathf.Max(1, ((float)((long)cur - val)) / 10);
            if (cur < val)
            {
                cur = val;
            }
            UpdateBar();
        }

    }

    private void UpdateBar()
    {
        if(Entity != null && Entity.Team.team == 1)
        {
            // Enemy multi-bosses and world-boss battles refresh the sum damage UI on every bar
            // update.
            if(Entity.Type.type == Com_TypeData.Com_EntityType.multyboss || BattleHelper.Type == BattleHelper.BattleType.WorldBossActBattle)
            {
                BattleECS.ECS.UI.UpdateSumDamage();
            }
        }
        if (HpText != null)
            HpText.SetValues((int)cur, (int)max);
        var percent = (float)(cur / max);
        if (Bar == null)
        {
            // Without an image, scale x is percent*100 and the shift of (1-percent)*133/2 keeps
            // one end fixed: at 50% x is -33.25.
            Bar2.transform.localScale = new Vector3(percent * 100, 100, 1);
            Bar2.transform.localPosition = new Vector3(-(1 - percent) * 133 / 2, 0, 0);
            return;
        }
        Bar.fillAmount = percent;
    }
}
