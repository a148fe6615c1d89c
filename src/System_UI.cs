/*
 * Links battle entities to their HP widgets and refreshes them; ChangePower reuses ChangeHp
 * because trump power is kept in hp.
 */
using LitJson;
using UnityEngine;

public class System_UI : BattleECSSystem
{

    public void SetHpBar(BattleEntity entity, BattleUnitHp hp)
    {
        entity.UI.HpBar = hp;
        hp.InitUnit(entity.Unit);
        hp.Entity = entity;
    }
    public void SetUnitUI(BattleEntity entity, BattleUnitInfoUI ui)
    {
        entity.UI.InfoUI = ui;
        ui.SetUnit(entity);
        ui.gameObject.SetActiveEx(true);
        ui.transform.parent.gameObject.SetActiveEx(false);
        ui.transform.parent.gameObject.SetActiveEx(true);
    }
    /// <summary>
    /// Each widget is refreshed only if attached, so an entity may have the info panel, the
    /// standalone bar, both or neither.
    /// </summary>
    public void ChangeHp(BattleEntity entity)
    {
        if (entity.UI.InfoUI != null)
        {
            entity.UI.InfoUI.HpBar.ChangeHp();
        }

        if (entity.UI.HpBar != null)
        {
            entity.UI.HpBar.ChangeHp();
        }
    }

    public void ChangePower(BattleEntity entity)
    {
        ChangeHp(entity);
    }
}
