/*
 * Shows one page of the current tab's mails from MailDataModel and sends the requests that change
 * it. Tab and page buttons only set mailTag or PageIndex on the model and call
 * MailRequest.GetMails. The reply's __Mail_GetMail handler then redraws from _models. RewardModel
 * is reset before each award request, and the __GetAwardOver and __BatchGetAwardOver handlers show
 * BatchRewardListView.ShowPending.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The mail box: a page of mails of the chosen tab (common, time-limited with their expiry, or the
/// record of those taken), each with its text, its reward and a button that takes it
/// (Mail/GetAward); GetAllBtn takes every reward of the tab (Mail/BatchGetAward). What was taken
/// shows in BatchRewardListView.
/// </summary>
public class MailListView : ViewController
{
    public Button CommonTab;
    public Button LimitTab;
    public Button RecordTab;
    public Button LastPageBtn;
    public Button NextPageBtn;
    public Button GetAllBtn;
    public UIText PageText;
    public ListRowCell MailRow;

    private readonly List<ListRowCell> mRows = new List<ListRowCell>();
    private MailDataModel mModel;

    public override AidViewType MyAidType
    {
        get { return AidViewType.Top; }
    }

    protected override void Awake()
    {
        base.Awake();
        mModel = ModelMgr.GetInstance().GetModel<MailDataModel>();
        CommonTab.onClick.AddListener(() => SetTag(MailTagType.Common));
        LimitTab.onClick.AddListener(() => SetTag(MailTagType.LimitTime));
        RecordTab.onClick.AddListener(() => SetTag(MailTagType.Record));
        LastPageBtn.onClick.AddListener(() => TurnPage(-1));
        NextPageBtn.onClick.AddListener(() => TurnPage(1));
        GetAllBtn.onClick.AddListener(OnGetAllClick);
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        List<MailModel> mails = mModel._models;
        // In the record tab, rows get no take button and GetAllBtn stays hidden.
        bool taken = mModel.mailTag == MailTagType.Record;
        ListRowCell.Show(MailRow, mRows, mails.Count, OnGetClick);
        for (int i = 0; i < mails.Count; i++)
        {
            MailModel mail = mails[i];
            string info = string.Format("{0} | {1} x{2}", mail.content, mail.reward.GetName(), mail.reward.num);
            if (mModel.mailTag == MailTagType.LimitTime)
            {
                info += " | " + GameTimeTool.GetTimeStr(mail.expire_time);
            }
            mRows[i].Set(mail.title, info, !taken);
        }
        // PageIndex counts from zero but is shown from one. For example, PageIndex 0 of PageMax 3
        // reads "1/3", and only NextPageBtn shows.
        PageText.text = (mModel.PageIndex + 1) + "/" + mModel.PageMax;
        LastPageBtn.gameObject.SetActiveEx(mModel.PageIndex > 0);
        NextPageBtn.gameObject.SetActiveEx(mModel.PageIndex + 1 < mModel.PageMax);
        GetAllBtn.gameObject.SetActiveEx(mails.Count > 0 && !taken);
        // The current tab's own button is hidden, so each tab shows only the buttons of the other
        // two.
        CommonTab.gameObject.SetActiveEx(mModel.mailTag != MailTagType.Common);
        LimitTab.gameObject.SetActiveEx(mModel.mailTag != MailTagType.LimitTime);
        RecordTab.gameObject.SetActiveEx(!taken);
    }

    private void SetTag(MailTagType tag)
    {
        mModel.mailTag = tag;
        // A new tab starts on its first page, since the old page index may lie past the new tab's
        // PageMax.
        mModel.PageIndex = 0;
        MailRequest.GetMails();
    }

    private void TurnPage(int step)
    {
        int page = mModel.PageIndex + step;
        // Steps that leave the range are ignored, so step -1 on page 0 or step 1 on the last page
        // sends no request.
        if (page < 0 || page >= mModel.PageMax)
        {
            return;
        }
        mModel.PageIndex = page;
        MailRequest.GetMails();
    }

    private void OnGetClick(int index)
    {
        RewardModel.ResetData();
        // The row index matches _models, because RefreshUI drew the rows from that list in order.
        MailRequest.GetAward(mModel._models[index].mail_id);
    }

    private void OnGetAllClick()
    {
        if (mModel._models.Count == 0)
        {
            return;
        }
        RewardModel.ResetData();
        MailRequest.BatchGetAward();
    }

    void __Mail_GetMail()
    {
        RefreshUI();
    }

    void __GetAwardOver()
    {
        BatchRewardListView.ShowPending();
    }

    void __BatchGetAwardOver()
    {
        BatchRewardListView.ShowPending();
    }
}
