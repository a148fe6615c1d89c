/*
 * Inline skill tip page placed from a given point. SetSkillPage activates the page, moves the
 * panel and its arrow, and fills the skill's icon, type, name, description and lock text. HideTip
 * deactivates it.
 */
using UnityEngine;

public class SkillTipPage : ViewController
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
            return ViewQueue.ViewPage;
        }
    }

    public void SetSkillPage(ISkillConfig config,Vector2 pos)
    {
        _config = config;
        if (!isActiveAndEnabled) gameObject.SetActiveEx(true);

        var pos2 = TransPar.anchoredPosition;
        // The panel's y is the point's y plus half the panel height. For example, pos.y 100 with
        // height 200 gives 200.
        pos2.y = pos.y + TransPar.sizeDelta.y * 0.5f;
        TransPar.anchoredPosition = pos2;
       
        var pos3 = ArrowTrans.anchoredPosition;
        // The arrow's x is the point's x relative to the panel's x, so it stays over the point
        // however the panel sits.
        pos3.x = pos.x - TransPar.anchoredPosition.x;
        ArrowTrans.anchoredPosition = pos3;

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
            // The condition text gets no role here, unlike in SkillTipView.
            SkillOpenText.text = _config.GetConditionText(null);
        }
    }

    public void HideTip()
    {
        if (isActiveAndEnabled)
        {
            gameObject.SetActiveEx(false);
        }
    }
}
