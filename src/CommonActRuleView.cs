/*
 * Plays an activity's rules one page at a time as a dialog, with an optional picture and a Live2D
 * background character on each page. SetRuleInfo loads the rules for an activity id and shows the
 * first page if there is one. Each later Next shows the following page, and the call after the
 * last page closes the view.
 */
using AVG;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonActRuleView : ViewController
{
    public Dialog AvgDialog;
    public Live2DRole Role;
    public UIImage Icon;

    private List<RuleConfig> mRules;
    int mIndex = 0;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.MasterView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.Conflict; }
    }

    public void SetRuleInfo(int actId)
    {
        mRules = RuleConfig.GetByActId(actId);
        if (mRules.Count > 0)
            Next();
    }

    public void Next()
    {
        StartCoroutine(DelayNext());
    }

    protected IEnumerator DelayNext()
    {
        // Waits frame by frame until Config.DefaultFont is set before drawing any text.
        while (!Config.DefaultFont)
        {
            yield return null;
        }


        if (mIndex < mRules.Count)
        {
            RuleConfig rule = mRules[mIndex];
            if (!string.IsNullOrEmpty(rule.pic))
            {
                Icon.spriteInfo = rule.GetIcon();
                Icon.SetNativeSize();
            }

            if (rule.npc_id != 0)
            {
                Navigation.Bg.SetLive2d(ConfigModel<EnemyInfoConfig>.Get(rule.npc_id), Role.Rect().anchoredPosition.x, false, "BG");
            }

            AvgDialog.ClearText();
            string desc = LocalizationMgr.I.GetLanguage(rule.rule_description);
            AvgDialog.PushText(desc);
        }
        else if (mIndex == mRules.Count)
        {
            OnCloseClick();
        }
        // The index advances on every call, so with 2 rules the third Next closes the view and
        // later calls do nothing.
        mIndex++;
    }
}
