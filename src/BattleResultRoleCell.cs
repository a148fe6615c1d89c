/*
 * Fills a role's row on the battle result from its pre-battle record in entity.Reward, then counts
 * level, exp and love up to the role model's current values, moves the exp bar, and tells the
 * result view when done.
 */
using UnityEngine;

/// <summary>
/// A role on the result screen: its level and the exp and love it gained in the battle.
/// </summary>
public class BattleResultRoleCell : MonoBehaviour
{
    public UIImage Head;
    public UIText Name;
    public UIText Level;
    public UIText ExpAdd;
    public UIText LoveAdd;
    public MaskSlider Slider;

    public BattleResultView ResultView;
    public bool Played;

    private BattleEntity entity;

    public void SetUnitData(BattleEntity entity)
    {
        this.entity = entity;
        Name.text = entity.Info.name;
        Level.text = entity.Reward.oldlevel.ToString();
        ExpAdd.text = "+0";
        LoveAdd.text = "+0";
        var info = ConfigModel<EnemyInfoConfig>.Get(entity.Info.id, true);
        if (info != null)
        {
            info.SetIconAsync(Head, entity.Info.star, false);
        }
        var role = Role();
        // With no role model the bar stays empty; otherwise it starts at the old exp's share of
        // the old level.
        Slider.SetFillAmount(role == null ? 0 : Fill(entity.Reward.oldexp, entity.Reward.oldlevel));
    }

    private RoleModel Role()
    {
        return UserModel<RoleModel, RoleConfig>.Get(entity.Info.id.ToString());
    }

    /// <summary>
    /// The share of a level's exp: 150 of 300 gives 0.5; a missing row or a zero requirement reads
    /// as full.
    /// </summary>
    private static float Fill(int exp, int level)
    {
        var lv = ConfigModel<RoleSupConfig>.Get(level, true);
        return lv == null || lv.exp <= 0 ? 1 : (float)exp / lv.exp;
    }

    /// <summary>Counts the level, exp and love up to the role's values after the battle.</summary>
    public void PlayRoleExp()
    {
        var role = Role();
        float time = 0.3f;
        if (role != null)
        {
            var old = entity.Reward;
            // Each crossed level adds its full exp: from level 3 with 200 exp to level 5 with 50,
            // gained is 50 - 200 + exp(3) + exp(4).
            int gained = role.exp - old.oldexp;
            for (int lv = old.oldlevel; lv < role.level; lv++)
            {
                var cfg = ConfigModel<RoleSupConfig>.Get(lv, true);
                gained += cfg == null ? 0 : cfg.exp;
            }
            BattleResultView.ValueChange(Level, old.oldlevel, role.level, "{0}");
            BattleResultView.ValueChange(ExpAdd, 0, gained, "+{0}");
            BattleResultView.ValueChange(LoveAdd, 0, role.love - old.oldlove, "+{0}");
            // After a level-up the bar restarts from empty; the slider's duration becomes the
            // delay before OnPlayed.
            time = BattleResultView.SliderValueChange(Slider, role.level > old.oldlevel ? 0 : Fill(old.oldexp, old.oldlevel), Fill(role.exp, role.level));
        }
        Invoke("OnPlayed", time);
    }

    private void OnPlayed()
    {
        // Played is set first, so this cell already reads as done inside the callback.
        Played = true;
        ResultView.OnRoleExpChangeFinished();
    }
}
