/*
 * Icon cell for a skill. SetConfig stores the config, an optional role and whether to check the
 * open state, then draws the icon, element badge, corner sprite and lock. Presses go up to parent
 * handlers as OnCellPointerDown and OnCellPointerUp, and OnShowSkillTip opens a SkillTipView
 * anchored at this cell.
 */
using UnityEngine;

public class SkillIcon : TableViewCell
{
    public UIImage Icon;
    public UIImage Element;
    public UIImage SkillType;
    public GameObject LockGo;
    public VELDEBEXButton Btn;
    public ISkillConfig _config;
    private RoleModel _role;
    private bool _CheckOpenState = false;

    void Start()
    {
        // Btn is optional, and without it no press messages are sent.
        if (Btn != null)
        {
            Btn.onPointDown.AddListener(OnPointerDown);
            Btn.onPointUp.AddListener(OnPointerUp);
        }
    }

    public void SetConfig(ISkillConfig config, RoleModel model, bool checkOpenState = true)
    {
        _role = model;
        _config = config;
        _CheckOpenState = checkOpenState;
        SetConfig();
    }

    private void SetConfig()
    {
        Icon.spriteInfo = _config.GetSkillSprite();
        // Only role and trump skills are cast to SkillConfig, and the element badge shows only for
        // active damage skills.
        if ((_config.ConfigType == SkillConfigType.RoleSkill) || (_config.ConfigType == SkillConfigType.TrumpSkill))
        {
            this.Element.enabled = (_config as SkillConfig).IsRoleActiveDamageSkill;
            this.Element.spriteInfo = (_config as SkillConfig).GetElementIcon();
        }
        else
        {
            this.Element.enabled = false;
        }
        SkillType.spriteInfo = _config.GetCornerSprite();
        if (LockGo)
        {
            // The lock shows only when checking is requested and the skill is not open, so passing
            // false always hides it.
            LockGo.SetActiveEx(_CheckOpenState && !_config.OpenState);
        }
    }

    public override void OnCellClick()
    {
        base.OnCellClick();
    }

    public void OnPointerDown()
    {
        base.SendMessageUpwards("OnCellPointerDown", this, SendMessageOptions.DontRequireReceiver);
        // The click sound is played here explicitly after ignoreBtnAudio is set.
        ignoreBtnAudio = true;
        AudioPlayer.PlayUIClick("Sound/ui/button001");
    }
    public void OnPointerUp()
    {
        base.SendMessageUpwards("OnCellPointerUp", this, SendMessageOptions.DontRequireReceiver);
    }

    public void OnShowSkillTip()
    {
        ViewController.Navigation.OpenViewAsync<SkillTipView>(false, ret =>
        {
            var view = ret as SkillTipView;
            // A fixedX of 1334 keeps the tip clamped horizontally rather than pinned at a fixed x.
            view.SetSkillTip(_config, this.GetComponent<RectTransform>(), fixedX: 1334f, model: _role);
        });
    }
}
