/*
 * Dialog tip for a skill placed next to a target RectTransform. SetSkillTip positions the panel
 * and its arrow with SetPosition first, then fills the icon, type, name and description. When the
 * skill is locked it also fills the condition text for the given role.
 */
using UnityEngine;

public class SkillTipView : ViewController
{
    public UIImage Icon;
    public UIText SkillName;
    public UIImage SkillTypeIcon;
    public UIText SkillType;
    public UIText SkillInfo;
    public RectTransform TransPar;
    public RectTransform ArrowTrans;
    public GameObject SkillLockGo;
    public UIText SkillOpenText;

    private ISkillConfig _config;
    private RoleModel role;

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }
    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.DialogView;
        }
    }

    public void SetSkillTip(ISkillConfig config, RectTransform tipTrans, float fixedX = 1334f, RoleModel model = null)
    {
        _config = config;
        this.role = model;
        SetPosition(tipTrans, fixedX);
        SetSkillTipInfo();
    }

    private void SetSkillTipInfo()
    {
        Icon.spriteInfo = _config.GetSkillSprite();
        SkillTypeIcon.spriteInfo = _config.GetTypeSprite();
        SkillType.text = _config.GetSkillTypeText();

        SkillInfo.text = _config.GetDescription();
        SkillName.text = _config.GetSkillName();

        if (_config.OpenState)
        {
            SkillLockGo.SetActiveEx(false);
        }
        else
        {
            SkillLockGo.SetActiveEx(true);
            SkillOpenText.text = _config.GetConditionText(role);
        }
    }

    private void SetPosition(RectTransform tipTrans, float fixedX = 1334f)
    {
        if (!isActiveAndEnabled) gameObject.SetActiveEx(true);
        var trans = GetComponent<RectTransform>();
        // The target's position is converted into this view's local space, where the clamping
        // below is done.
        Vector2 relativePos = trans.InverseTransformPoint(tipTrans.position);

        Vector2 tipPos = new Vector2(0f, 110f);
        Vector3 arrowScale = Vector3.one;

        tipPos.x = relativePos.x;
        // A target above the centre gets the panel below it, with the arrow flipped and set at y
        // 110. Otherwise the panel goes above and the arrow sits at -110. The offset is half the
        // target height plus half the panel height.
        if (relativePos.y > 0)
        {
            relativePos.y -= (tipTrans.rect.height + TransPar.sizeDelta.y) * 0.5f;
            arrowScale.y = -1;
        }
        else
        {
            relativePos.y += (tipTrans.rect.height + TransPar.sizeDelta.y) * 0.5f;
            tipPos.y = -110f;
        }

        // max keeps the panel inside the design width. For example, a width of 1334 and a panel
        // 400 wide give 467, so a target at x 600 is clamped to 467.
        float max = Utils.DesignWidth * 0.5f - TransPar.sizeDelta.x * 0.5f;
        // Any fixedX below the 1334 default sets x directly and skips the clamp.
        if(fixedX < 1334f)
        {
            relativePos.x = fixedX;
        }
        else if (relativePos.x > max)
        {
            relativePos.x = max;
        }
        else if (relativePos.x < -max)
        {
            relativePos.x = -max;
        }

        // The arrow's x is the target's x minus the panel's final x, 600 - 467 = 133 in the
        // example above, so it still points at the target.
        tipPos.x = tipPos.x - relativePos.x;

        TransPar.anchoredPosition = relativePos;
        ArrowTrans.anchoredPosition = tipPos;
        ArrowTrans.localScale = arrowScale;
    }

}
