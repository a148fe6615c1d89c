/*
 * Static entry points that open the game's popup dialogs and run a few startup steps. Most methods
 * ask ViewController.Navigation to open an AlertView or AlertRewardView asynchronously. In the
 * callback they cast the returned view, move it to the last sibling so it draws above its
 * siblings, and fill in a button type, title, text and callbacks. Reward lists are queued on
 * ViewSequence.I instead. Text arrives as raw strings, as a string[2] of title and content, or as
 * a DialogConfig id resolved through TextConfig.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlertHelper : MonoBehaviour
{
    private static System.Action cer;

    public static void OpenRechargeStoreView()
    {
        // Opens the store only when the boot singleton reports payment as open; otherwise a
        // translated notice is shown in its place.
        if (MonoSingleton<AppBootStrap>.Instance.IsOpenPayment)
            ViewController.Navigation.OpenViewAsync<RechargeStoreView>(true, null);
        else TextChangedView.AddChangedAndShow(TextConfig.Tr(10000004));
    }

    public static bool CheckGuideState()
    { 
        // Returns true after showing the pending guide tip in a Confirm alert, so the caller can
        // tell that a dialog was opened.
        if (GuideModel.User.Tips != string.Empty)
        {
            Open(GuideModel.User.Tips, (AlertTrueCallback) null);
            return true;
        }

        return false;
    }

    public static void StartupJumpLogic()
    {
        // Opens UpdateView synchronously, unlike the dialog helpers below, which all open views
        // asynchronously.
        ViewController.Navigation.OpenViewSync<UpdateView>(true);
    }

    public static void ExecuteAssetUpdateLogic()
    {
        AssetUpdateHelper.CheckClientVersion();
    }

    static void InitPreloadAssets()
    {
        // Each call only hands a path to AssetsLoadMgr; nothing in this method waits for any load
        // to finish.
        AssetsLoadMgr.I.PreLoad("Atlas/Common");
        AssetsLoadMgr.I.PreLoad("UI/Common/UIScreenEffect");
        AssetsLoadMgr.I.PreLoad("Font/SourceHanSansCN-Bold");
        AssetsLoadMgr.I.PreLoad("Font/BattleDamageFont");
        AssetsLoadMgr.I.PreLoad("Sound/bgm/main");
        
        AssetsLoadMgr.I.PreLoad("Atlas/Common/Other");
        AssetsLoadMgr.I.PreLoad("Atlas/BG_UI/uibg_common");
        AssetsLoadMgr.I.PreLoad("Atlas/BG_UI/uibg_biandui");
        AssetsLoadMgr.I.PreLoad("Atlas/BG_UI/uibg_home1");
        AssetsLoadMgr.I.PreLoad("Atlas/BG_UI/uibg_chouka");
        AssetsLoadMgr.I.PreLoad("Atlas/BG_Maps/mapbg_01");
        
        
        AssetsLoadMgr.I.PreLoad("UI/Battle/Unit/DamageHealthAnim");
        AssetsLoadMgr.I.PreLoad("UI/Battle/Unit/DamageNormalAnim");
        AssetsLoadMgr.I.PreLoad("UI/Battle/Unit/DamageSumAnim");
    }

    public static void ExecuteAssetUpdateFinishedLogic()
    {
        // Preloading starts first. The login animation view opens only once PreLoadConfigs invokes
        // its callback, and only after the OpenLoginAnimationView step has been applied.
        InitPreloadAssets();
        AssetUpdateHelper.PreLoadConfigs(() =>
        {
            StepApplyMgr.I.Apply(StepApplyPoint.OpenLoginAnimationView);
            ViewController.Navigation.OpenViewAsync<LoginAnimationView>(true);
        });
    }

    public static void OpenAutoQuestReward()
    {
        // Queues the auto-quest result view only when RewardModel flags rewards to show.
        if (RewardModel.NeedShow)
            ViewSequence.I.AddView<AutoQuestResultView>();
    }

    public static void OpenHomeFriendlyReward()
    { 
        // Runs only while the state is Show and switches it to ShowEnd before opening, so a second
        // call does nothing until the state is set back to Show.
        if (PlayerModel.I.friendlyShowState != FriendlyShowState.Show) return;

        PlayerModel.I.friendlyShowState = FriendlyShowState.ShowEnd;
        // The single friendly reward is wrapped in a list so it goes through the queued list
        // overload of OpenReward.
        List<RewardModel> rwds = new List<RewardModel>() { PlayerModel.I.FriendlyReward };
        OpenReward(AlertBtnType.Confirm, TextConfig.Tr(10101022), PlayerModel.I.friendlyTip, rwds);
    }

    public static void OpenTownFriendlyReward()
    {
        if (!RewardModel.HasTownFriendly) return;

        // Uses the single-reward overload, which opens the view directly through navigation
        // instead of queueing it.
        OpenReward(RewardModel.VELDEBEXFriendlyReward, TextConfig.Tr(10101022), RewardModel.friendlyTip);
    }

    /// <summary>
    /// 登录单个奖励(VIP 老兵 奖励彩蛋)
    /// </summary>
    /// <param name="unit"></param>
    /// <param name="title"></param>
    /// <param name="msg"></param>
    /// <param name="callback"></param>
    public static void OpenReward(RewardModel unit, string title, string msg, AlertTrueCallback callback = null)
    {
        // Supplies Confirm as the button type.
        OpenReward(AlertBtnType.Confirm, unit, title, msg, callback);
    }

    /// <summary>
    /// 登录单个奖励(VIP 老兵 奖励彩蛋)
    /// </summary>
    /// <param name="unit"></param>
    /// <param name="title"></param>
    /// <param name="msg"></param>
    /// <param name="callback"></param>
    public static void OpenReward(AlertBtnType type, RewardModel unit, string title, string msg, AlertTrueCallback callback = null)
    {
        // All view setup happens in the callback once the instance exists; the cast assumes
        // navigation hands back an AlertRewardView.
        ViewController.Navigation.OpenViewAsync<AlertRewardView>(false, (ret) =>
        {
            AlertRewardView arv = ret as AlertRewardView;
            arv.transform.SetAsLastSibling();
            arv.SetAlertType(AlertBtnType.Confirm, title, true);
            arv.SetCallbacks(callback);
            // Shows the login reward panel and gives it the message and the one reward model.
            arv.LoginRewardItem.SetActiveEx(true);
            arv.LoginRewardItem.SetData(msg, unit);
        });
    }

    /// <summary>
    /// Passes clearCache as true, so RewardModel data is reset once the queued view has been
    /// filled.
    /// </summary>
    public static void OpenReward(List<RewardModel> unit, string title = "#$2c424b15$#", AlertTrueCallback confirmCallback = null)
    {
        OpenReward(AlertBtnType.Confirm, title, string.Empty, unit, true, confirmCallback);
    }

    public static void OpenReward(AlertBtnType type, string title, string msg, List<RewardModel> unit, bool clearCache = false, AlertTrueCallback confirmCallback = null)
    {
        // Unlike the single-reward overloads, this one queues the view on ViewSequence with
        // ViewHideType.None instead of opening it through navigation.
        ViewSequence.I.AddView<AlertRewardView>(ViewHideType.None, ret =>
        {
            AlertRewardView arv = ret as AlertRewardView;
            arv.transform.SetAsLastSibling();
            arv.SetAlertType(type, title, true);
            arv.SetCallbacks(confirmCallback: confirmCallback);
            arv.LoginRewardItem.SetActiveEx(true);
            arv.LoginRewardItem.SetData(msg, unit);
            
            // The reset runs only after LoginRewardItem.SetData has added the rewards to its own
            // list.
            if(clearCache)
                RewardModel.ResetData();
        });
    }

    /// <summary>
    /// 登录单个奖励(签到奖励)
    /// </summary>
    /// <param name="unit"></param>
    /// <param name="title"></param>
    /// <param name="msg"></param>
    /// <param name="callback"></param>
    public static void OpenLoginReward(CRUnit unit, string title, string msg, AlertTrueCallback callback = null)
    {
        // Same setup as the single-reward OpenReward but with a CRUnit, which reaches
        // LoginRewardItem through its params CRUnit[] overload as an array of one.
        ViewController.Navigation.OpenViewAsync<AlertRewardView>(false, (ret) =>
        {
            AlertRewardView arv = ret as AlertRewardView;
            arv.transform.SetAsLastSibling();
            arv.SetAlertType(AlertBtnType.Confirm, title, true);
            arv.SetCallbacks(callback);
            
            arv.LoginRewardItem.SetData(msg, unit);
            arv.LoginRewardItem.SetActiveEx(true);
        });
    }

    public static void OpenBattleRemindg(string title, string text, int total, int surplus,
        AlertTrueCallback cb, string tips = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertRewardView>(false, (ret) =>
        {
            AlertRewardView arv = ret as AlertRewardView;
            arv.transform.SetAsLastSibling();
            // OkAndCancel buttons, but only cb is registered; the battle remind panel shows total
            // and surplus as plain numbers.
            arv.SetAlertType(AlertBtnType.OkAndCancel, title, true);
            arv.SetCallbacks(cb);
            arv.BattleRemindItem.SetData(total, surplus);
            arv.BattleRemindItem.SetActiveEx(true);

            // The tips label is written only when tips has text; otherwise it keeps whatever it
            // already held.
            if (!string.IsNullOrEmpty(tips))
                arv.Tips.text = tips;
            
        });
    }

    /// <summary>
    /// Shared unit for the faith helpers. Each call replaces it with a fresh faith_free unit, so a
    /// dialog still open from an earlier call keeps its own unit object.
    /// </summary>
    private static CRUnit mFaithUnit = new CRUnit() { type = CRUnit.Type.faith_free };

    public static void OpenUsedFaith(string title, string text, int used, AlertTrueCallback cb, string tips = null)
    {
        mFaithUnit = new CRUnit() {type = CRUnit.Type.faith_free};
        // Example: used = 30 gives a faith_free unit with num 30. Because it is not an item,
        // AlertRewardView shows it in CurrencyCostItem as the required amount.
        mFaithUnit.num = used;
        OpenUsedCost(title, text, mFaithUnit, cb, tips);
    }
    
    public static void OpenUsedFaithAndBuy(string title, string text, int used, AlertTrueCallback cb, string tips = null)
    {
        mFaithUnit = new CRUnit() {type = CRUnit.Type.faith_free};
        mFaithUnit.num = used;
        // Same as OpenUsedFaith, but through the buy variant with OkOrBuyAndCancel buttons.
        OpenUsedCostAndBuy(title, text, mFaithUnit, cb, tips);
    }
    
    /// <summary>
    /// Two-button cost confirmation; AlertRewardView.SetData picks the item or currency panel from
    /// the unit's type.
    /// </summary>
    public static void OpenUsedCost(string title, string text, CRUnit unit, AlertTrueCallback cb,
        string tips = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertRewardView>(false, (ret) =>
        {
            AlertRewardView arv = ret as AlertRewardView;
            arv.transform.SetAsLastSibling();
            arv.SetAlertType(AlertBtnType.OkAndCancel, title, true);
            arv.SetCallbacks(cb);
            arv.SetData(text, unit, tips);
        });
    }
    
    /// <summary>
    /// Cost overload; AlertRewardView unwraps cost.Unit before filling the panel.
    /// </summary>
    public static void OpenUsedCost(string title, string text, Cost cost, AlertTrueCallback cb,
        string tips = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertRewardView>(false, (ret) =>
        {
            AlertRewardView arv = ret as AlertRewardView;
            arv.transform.SetAsLastSibling();
            arv.SetAlertType(AlertBtnType.OkAndCancel, title, true);
            arv.SetCallbacks(cb);
            arv.SetData(text, cost, tips);
        });
    }
    
    /// <summary>
    /// OkOrBuyAndCancel lets AlertRewardView relabel the yes button when the unit is short.
    /// </summary>
    public static void OpenUsedCostAndBuy(string title, string text, Cost cost, AlertTrueCallback cb, string tips = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertRewardView>(false, (ret) =>
        {
            AlertRewardView arv = ret as AlertRewardView;
            arv.transform.SetAsLastSibling();
            arv.SetAlertType(AlertBtnType.OkOrBuyAndCancel, title, true);
            arv.SetCallbacks(cb);
            arv.SetData(text, cost, tips);
        });
    }

    public static void OpenUsedCostAndBuy(string title, string text, CRUnit unit, AlertTrueCallback cb, 
        string tips = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertRewardView>(false, (ret) =>
        {
            AlertRewardView arv = ret as AlertRewardView;
            arv.transform.SetAsLastSibling();
            arv.SetAlertType(AlertBtnType.OkOrBuyAndCancel, title, true);
            arv.SetCallbacks(cb);
            arv.SetData(text, unit, tips);
        });
    }

    /// <summary>
    /// The shorter dialog-id overloads forward to the full form, passing any missing callbacks as
    /// null.
    /// </summary>
    public static void Open(int dialogId, params object[] args)
    {
        Open(dialogId, null, null, args);
    }

    public static void Open(int dialogId, AlertTrueCallback cb = null, params object[] args)
    {
        Open(dialogId, cb, null, args);
    }

    public static void Open(int dialogId, AlertTrueCallback cb = null, AlertTrueCallback nocb = null, params object[] args)
    {
        // Title and content text ids of 0 or less produce empty strings; args are used only to
        // format the content.
        var dlg = DialogConfig.Get(dialogId);
        if (dlg != null)
        {
            var title = dlg.title > 0 ? TextConfig.Tr(dlg.title) : string.Empty;
            var content = dlg.content > 0 ? TextConfig.Tr(dlg.content, args) : string.Empty;
            // The dialog's alert_type number is cast straight to AlertBtnType.
            Open((AlertBtnType)dlg.alert_type, new string[2] { title, content }, cb, nocb);
        }
        else
        {
            // An unknown dialog id still shows a Confirm alert, with the id appended to a fixed
            // message.
            Open("#$f4e13edc$#" + dialogId);
        }
    }

    /// <summary>
    /// Empty title; the content goes in slot 1, which is where AlertView reads its message text.
    /// </summary>
    public static void Open(string content, AlertTrueCallback cb = null)
    {
        Open(new string[2] { string.Empty, content }, cb);
    }

    public static void Open(string content, string title, AlertTrueCallback cb = null)
    {
        Open(new string[2] { title, content }, cb);
    }

    /// <summary>
    /// A string[] given without a type becomes a Confirm alert.
    /// </summary>
    public static void Open(string[] contents, AlertTrueCallback cb = null)
    {
        Open(AlertBtnType.Confirm, contents, cb);
    }

    public static void Show(AlertBtnType type, string content, AlertTrueCallback cb = null, AlertTrueCallback nocb = null)
    {
        Open(AlertBtnType.OkAndCancel, new string[] { string.Empty, content }, cb);
    }

    public static void Open(AlertBtnType type, string[] msg, AlertTrueCallback cb = null)
    {
        Open(type, msg, cb, null);
    }

    /// <summary>
    /// The AlertView opener that most string overloads end in; the view reads contents[1] as its
    /// message.
    /// </summary>
    public static void Open(AlertBtnType type, string[] contents,
        AlertTrueCallback cb = null, AlertTrueCallback nocb = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertView>(false, ret =>
        {
            AlertView av = ret as AlertView;
            av.transform.SetAsLastSibling();
            av.SetMessage(type, contents, cb, nocb);
        });
    }

    /// <summary>
    /// As above, except the caller fixes the text alignment instead of relying on the length rule
    /// in AlertView.SetMessage.
    /// </summary>
    public static void Open(AlertBtnType type, string[] contents, TextAnchor alignment, 
        AlertTrueCallback cb = null, AlertTrueCallback nocb = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertView>(false, ret =>
        {
            AlertView av = ret as AlertView;
            av.transform.SetAsLastSibling();
            av.SetMessageAndAlignment(type, contents, alignment, cb, nocb);
        });
    }

    /// <summary>
    /// The Ask overloads use OkAndCancel and put the title, which may be null, in slot 0.
    /// </summary>
    public static void Ask(string text, AlertTrueCallback cb = null, AlertTrueCallback nocb = null, string title = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertView>(false, ret =>
        {
            AlertView av = ret as AlertView;
            av.transform.SetAsLastSibling();
            av.SetMessage(AlertBtnType.OkAndCancel, new string[] { title, text }, cb, nocb);
        });
    }

    public static void Ask(string text, TextAnchor alignment, AlertTrueCallback cb = null,
        AlertTrueCallback nocb = null, string title = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertView>(false, ret =>
        {
            AlertView av = ret as AlertView;
            av.transform.SetAsLastSibling();
            av.SetMessageAndAlignment(AlertBtnType.OkAndCancel, new string[] {title, text}, alignment, cb, nocb);
        });
    }

    /// <summary>
    /// Behaves the same as Open(type, contents, cb, nocb).
    /// </summary>
    public static void Ask(AlertBtnType type, string[] msg, AlertTrueCallback callback = null,
        AlertTrueCallback nocallback = null)
    {
        ViewController.Navigation.OpenViewAsync<AlertView>(false, ret =>
        {
            AlertView av = ret as AlertView;
            av.transform.SetAsLastSibling();
            av.SetMessage(type, msg, callback, nocallback);
        });
    }
    
    
    public static void Error(string text, AlertTrueCallback cb = null, string title = null)
    {
        // Returns silently when no navigation exists yet; ErrorAsk waits for one instead.
        if (ViewController.Navigation == null)
        {
            return;
        }
        ViewController.Navigation.OpenViewAsync<AlertView>(false, ret =>
        {
            AlertView av = ret as AlertView;
            // Reparented under the navigation root before SetAsLastSibling, so the ordering
            // applies among navigation's children.
            av.transform.SetParent(ViewController.Navigation.transform);
            av.transform.SetAsLastSibling();
            av.SetMessage(AlertBtnType.Confirm, new string[] { title, text }, cb);
        });
    }

    public static void ErrorAsk(string text, AlertTrueCallback cb = null, AlertTrueCallback nocb = null, string title = null)
    {
        // Runs as a coroutine on the AppBootStrap singleton, so the dialog can be requested before
        // navigation exists.
        MonoSingleton<AppBootStrap>.Instance.StartCoroutine(ErrorAskDelay(text, cb, nocb, title));
    }

    static System.Collections.IEnumerator ErrorAskDelay(string text, AlertTrueCallback cb = null, AlertTrueCallback nocb = null, string title = null)
    { 
        // Unity's object bool check yields one frame per pass until navigation exists and has not
        // been destroyed.
        while (!ViewController.Navigation)
            yield return null;

        ViewController.Navigation.OpenViewAsync<AlertView>(false, ret =>
        {
            AlertView av = ret as AlertView;
            av.transform.SetParent(ViewController.Navigation.transform);
            av.transform.SetAsLastSibling();
            av.SetMessage(AlertBtnType.OkAndCancel, new string[] { title, text }, cb, nocb);
        });
    }

    public static void ErrorToUpdate(string data)
    {
        ViewController.Navigation.OpenViewAsync<AlertView>(false, ret =>
        {
            AlertView av = ret as AlertView;
            av.transform.SetParent(ViewController.Navigation.transform);
            av.transform.SetAsLastSibling();
            // The Confirm button switches to StartupScene; data becomes the message under a fixed
            // title.
            av.ChangeScene("StartupScene", new string[] { "#$b9135cdf$#", data });
        });
    }

    public static void UpdateRes(string data)
    {
        ViewController.Navigation.OpenViewAsync<AlertView>(false, ret =>
        {
            AlertView av = ret as AlertView;
            av.transform.SetParent(ViewController.Navigation.transform);
            av.transform.SetAsLastSibling();
            // Same flow as ErrorToUpdate, with a different fixed title.
            av.ChangeScene("StartupScene", new string[] { "#$bb5e39f0$#", data });
        });
    }

 
}
