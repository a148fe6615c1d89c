/*
 * Dialog describing a trump: name, element, stars, stats, its main skill with an optional second
 * description, and its aid and master sub-skills. The string, int and model overloads all resolve
 * a TrumpConfig and pass it to SetInfo(TrumpConfig), which fills the common info first and then
 * the skills. Only the model overload lights stars, and OnEnable switches them all off, so views
 * opened from an id or config show none.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CommonTrumpInfoView : ViewController {

    public UIText Name;
    public UIImage[] Stars;
    public UIImage Element;

    public UIText HP;
    public UIText ATK;
    public UIText SPD;

    public UIText SkillName;
    public UIText SkillTime;
    public SkillIcon Skill;
    public UIText SkillDes1;
    public GameObject Skill2Go;
    public UIText SkillDes2;

    public GameObject AidSkillGo;
    public UIText AidSkillDes;
    public UIText AidSkillCount;

    public GameObject MasterSkillGo;
    public UIText MasterSkillDes;
    public UIText MasterSkillCount;

    public UIText TrumpDes;

    protected TrumpConfig mTrumpConfig;

    #region Attr
    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }
    #endregion

    protected override void OnEnable()
    {
        base.OnEnable();
        // Clears every star each time the view is enabled; only SetInfo(TrumpModel) turns any back
        // on.
        for (int i = 0, imax = Stars.Length; i < imax; i++)
        {
            Stars[i].enabled = false;
        }
    }

    public void SetInfo(string uid)
    {
        SetInfo(UserModel<TrumpModel, TrumpConfig>.Get(uid));
    }

    public void SetInfo(int id)
    {
        this.mTrumpConfig = ConfigModel<TrumpConfig>.Get(id, true);
        SetInfo(this.mTrumpConfig);
    }

    public void SetInfo(TrumpConfig cfg)
    {
        this.mTrumpConfig = cfg;
        // A null config leaves all fields as they were.
        if (this.mTrumpConfig == null)
            return;

        SetTrumpCommonInfo();

        SetTrumpSkillsInfo();
    }

    public void SetInfo(TrumpModel model)
    {
        if (model == null)
            return;
        SetInfo(model.Config);

        for (int i = 0, imax = Stars.Length; i < imax; i++)
        {
            // Lights stars up to model.star: a star value of 3 with five images enables indices 0
            // to 2.
            Stars[i].enabled = model.star > i;
        }
    }

    protected void SetTrumpCommonInfo()
    {
        Name.text = this.mTrumpConfig.trump_name;
        Element.spriteInfo = this.mTrumpConfig.GetElementIcon();

        HP.SetText(this.mTrumpConfig.hp);
        ATK.SetText(this.mTrumpConfig.attack);
        SPD.SetText(this.mTrumpConfig.speed);
    }

    protected void SetTrumpSkillsInfo()
    {
        var skillcfg = ConfigModel<SkillConfig>.Get(mTrumpConfig.skill_id, true);

        this.SkillName.text = skillcfg.skill_name;
        this.SkillDes1.text = skillcfg.description;
        this.SkillTime.text = $"{skillcfg.power}s";
        // A null or empty second description hides its block.
        if (string.IsNullOrEmpty(skillcfg.description2))
        {
            this.Skill2Go.SetActiveEx(false);
        }
        else
        {
            this.Skill2Go.SetActiveEx(true);
            var layout = (this.SkillDes1.transform.parent) as RectTransform;
            var skilldes2 = (this.Skill2Go.transform) as RectTransform;
            // Places the second block below the first by the first text's preferred height plus an
            // 8-pixel gap. A 40-pixel text moves it 48 down from the layout's position.
            skilldes2.anchoredPosition = layout.anchoredPosition - Vector2.up*( this.SkillDes1.preferredHeight +8);//文本行高+分格8像素
            this.SkillDes2.text = skillcfg.description2;
        }
        this.Skill.SetConfig(skillcfg, null);

        SubSkillConfig aidSkillCfg = null, masterSkillCfg = null;
        // Sub-skill type 3 becomes the master skill and type 4 the aid skill, and a later id of
        // the same type overwrites an earlier one. Other types and ids with no config are ignored.
        foreach (var subskillid in this.mTrumpConfig.SubSkillId)
        {
            var cfg = ConfigModel<SubSkillConfig>.Get(subskillid, true);
            if (cfg == null)
                continue;

            if (cfg.skill_type == 3)
                masterSkillCfg = cfg;
            else if (cfg.skill_type == 4)
                aidSkillCfg = cfg;
        }

        // Each sub-skill block is hidden when no sub-skill of its type was found.
        if (aidSkillCfg != null)
        {
            this.AidSkillGo.SetActiveEx(true);
            this.AidSkillDes.text = aidSkillCfg.description;
        }
        else
        {
            this.AidSkillGo.SetActiveEx(false);
        }
        if (masterSkillCfg != null)
        {
            this.MasterSkillGo.SetActiveEx(true);
            this.MasterSkillDes.text = masterSkillCfg.description;
        }
        else
        {
            this.MasterSkillGo.SetActiveEx(false);
        }

        this.TrumpDes.text = this.mTrumpConfig.description;
    }
}
