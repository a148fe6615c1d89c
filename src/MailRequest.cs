/*
 * Requests mail pages and mail rewards, with MailDataModel supplying the tag, filter and paging
 * values for each request. Claiming one reward or a batch sets a static flag and then fetches the
 * mail list again. When that GetMails response arrives, it clears whichever flag is set and sends
 * the matching completion message, so the message fires only after the list is up to date.
 */
using LitJson;

public class MailRequest : Request {

    /// <summary>
    /// Set by GetAward just before its follow-up GetMails, and cleared by that GetMails response.
    /// </summary>
    public static bool GetAReward = false;

    /// <summary>
    /// The same handshake as GetAReward, but set by BatchGetAward.
    /// </summary>
    public static bool GetBatchReward = false;


    public static void GetMails(System.Action action = null)
    {
        MailDataModel mailModel = ModelMgr.GetInstance().GetModel<MailDataModel>();
        PostData data = new PostData();
        data.Add("tag", mailModel.GetTag());
        data.Add("filter_type", mailModel.GetFilter());
        data.Add("begin_index", mailModel.GetBeginIndex());
        data.Add("num", mailModel.GetPageCount());
        Request.Post("Mail/GetMail", data, delegate (JsonData o)
        {
            mailModel.UpdateMailList(o);

            if (GetBatchReward)
            {
                GetBatchReward = false;
                Request.SendMessage("BatchGetAwardOver", "__");
            }

            if (GetAReward)
            {
                GetAReward = false;
                Request.SendMessage("GetAwardOver", "__");
            }

            if (action != null)
                action.Invoke();
        });
    }

    /// <summary>
    /// Sends the same request as GetMails, but always sends GetMailInLottery and ignores the reward
    /// flags and any callback.
    /// </summary>
    public static void GetMailInLottery()
    {
        MailDataModel mailModel = ModelMgr.GetInstance().GetModel<MailDataModel>();
        PostData data = new PostData();
        data.Add("tag", mailModel.GetTag());
        data.Add("filter_type", mailModel.GetFilter());
        data.Add("begin_index", mailModel.GetBeginIndex());
        data.Add("num", mailModel.GetPageCount());
        Request.Post("Mail/GetMail", data, delegate (JsonData o)
        {
            mailModel.UpdateMailList(o);
            Request.SendMessage("GetMailInLottery", "__");
        });
    }

    public static void GetAward(string mailid)
    {
        PostData data = new PostData();
        data.Add("mail_id", mailid);
        Request.Post("Mail/GetAward", data, delegate (JsonData json)
        {
            // The local mail is removed and the rewards loaded before the list is fetched again,
            // so the new list reflects the claim.
            ModelMgr.GetInstance().GetModel<MailDataModel>().DeleteOneMail();
            RewardModel.LoadResponseData(json);
            GetAReward = true;
            GetMails(null);
        });
    }

    public static void BatchGetAward()
    {
        MailDataModel mailModel = ModelMgr.GetInstance().GetModel<MailDataModel>();
        PostData data = new PostData();
        data.Add("tag", mailModel.GetTag());
        data.Add("filter_type", mailModel.GetFilter());
        Request.Post("Mail/BatchGetAward", data, delegate (JsonData json)
        {
            mailModel.DeleteBatchMail();
            RewardModel.LoadResponseData(json);
            RewardModel.ParseMailTips(json);
            GetBatchReward = true;
            GetMails(null);
        });
    }

}
