using System.Text;
using UnityEngine;

/// <summary>
/// A head on the battle HUD (a role, a boss or a trump): icon, name, hp (a trump's power) and the
/// buffs it carries.
/// </summary>
public class BattleUnitInfoUI : MonoBehaviour
{
    public UIImage Head;
    public UIText Name;
    public BattleUnitHp HpBar;
    public UIText Buffs;

    public BattleEntity Entity;

    public void SetUnit(BattleEntity entity)
    {
        Entity = entity;
        Name.text = entity.Info.name;
        if (entity.Type.type >= Com_TypeData.Com_EntityType.trump)
        {
            var trump = ConfigModel<TrumpConfig>.Get(entity.Info.id, true);
            if (trump != null)
            {
                Name.text = LocalizationMgr.I.GetLanguage(trump.trump_name);
                Head.spriteInfo = trump.GetIcon();
            }
        }
        else
        {
            var info = ConfigModel<EnemyInfoConfig>.Get(entity.Info.id, true);
            if (info != null)
            {
                info.SetIconAsync(Head, entity.Info.star, false);
            }
        }
        HpBar.Entity = entity;
        HpBar.InitUnit(entity.Unit);
        UpdateBuffs();
    }

    /// <summary>Lists the shown buffs by name.</summary>
    public void UpdateBuffs()
    {
        if (Entity == null)
        {
            return;
        }
        var text = new StringBuilder();
        foreach (var buff in Entity.Buffs)
        {
            if (buff.isshow)
            {
                text.Append(text.Length > 0 ? " " : string.Empty).Append(LocalizationMgr.I.GetLanguage(buff.name));
            }
        }
        Buffs.text = text.ToString();
        HpBar.UpdateBuffs();
    }
}
