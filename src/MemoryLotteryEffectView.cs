/*
 * Plays the staged reveal of a memory lottery result, using the first id in
 * MemoryLotteryModel.resultIds. Init loads the Idle, Click1 and Click2 bundles, plus RoleCoin when
 * lotteryRoleCoin is non-negative. It enables the rarity-specific child objects and fills the card
 * front. OnClick drives a state machine: each Wait state starts the next coroutine, and taps
 * during an active state do nothing. Each coroutine sets its active state first and its next Wait
 * state last. A non-negative lotteryRoleCoin adds a Change stage after the flip and makes Skip
 * return to MainScene instead of starting the AVG for the memory.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Spine.Unity;

public class MemoryLotteryEffectView : ViewController
{
    /// <summary>
    /// Wait states accept a tap to advance. The other states mark an animation in progress.
    /// </summary>
    public enum State
    {
        WaitLotteryCard,
        LotteryCard,
        WaitFlipCard,
        FlipCard,
        WaitChange,
        Change,
        WaitExit
    }
    public SpriteRenderer Bg1;
    public SpriteRenderer Bg2;

    public VELDEBEXButton SkipBtn;

    public SkeletonAnimation Baize;

    public AssetBundleLoader Idle;
    public AssetBundleLoader Click1;
    public AssetBundleLoader Click2;
    public AssetBundleLoader RoleCoin;

    private State state;

    public GameObject BackRarity;
    public GameObject ForeRarity;

    public GameObject CardForeRoot;
    public UIImage CardFore;
    public UIImage CardForeFrame;
    public UISpriteRenderer CardBack;

    public UIImage[] Stars;
    public UIText Name;

    /// <summary>
    /// One slot each for the r, s, sr and ssr children, indexed by rarity - 1.
    /// </summary>
    private GameObject[] RoleCoinRarityObjs = new GameObject[4];
    public Sprite[] RoleCoinRarityImgs = new Sprite[4];

    public override ViewQueue MyViewQueue => ViewQueue.MasterView;

    public override AidViewType MyAidType => AidViewType.None;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // Rarity is expected to be 1 to 4. It indexes RoleCoinRarityImgs and RoleCoinRarityObjs at
        // rarity - 1. For other values the switch below leaves ForeRarity and BackRarity holding
        // whatever they held before.
        MemoryConfig config = ConfigModel<MemoryConfig>.Get(MemoryLotteryModel.resultIds[0], loadResult: true);

        Bg1.SetActiveEx(true);
        Bg2.SetActiveEx(false);

        state = State.WaitLotteryCard;

        Idle.Load();
        Click1.Load();
        Click2.Load();
        if (MemoryLotteryModel.lotteryRoleCoin >= 0)
        {
            RoleCoin.Load();

            RoleCoin.Find<SpriteRenderer>("zhuti/yaohun").sprite = RoleCoinRarityImgs[config.rarity - 1];
            RoleCoinRarityObjs[0] = RoleCoin.FindObject("r");
            RoleCoinRarityObjs[1] = RoleCoin.FindObject("s");
            RoleCoinRarityObjs[2] = RoleCoin.FindObject("sr");
            RoleCoinRarityObjs[3] = RoleCoin.FindObject("ssr");
            // Only the child matching the rarity stays active. For example, rarity 3 shows "sr"
            // and hides the other three.
            for (int i = 0; i < RoleCoinRarityObjs.Length; i++)
            {
                if (i == config.rarity - 1)
                {
                    RoleCoinRarityObjs[i].SetActiveEx(true);
                }
                else
                {
                    RoleCoinRarityObjs[i].SetActiveEx(false);
                }
            }
        }

        Idle.SetActiveEx(true);
        Click1.SetActiveEx(false);
        Click2.SetActiveEx(false);
        RoleCoin.SetActiveEx(false);

        SkipBtn.SetActiveEx(true);

        // The field is replaced by the skeleton inside the loaded Idle bundle, and its "idle"
        // animation loops on track 0.
        Baize = Idle.Find <SkeletonAnimation>("My3 (1)");
        Baize.AnimationState.SetAnimation(0, "idle", true);

        // GetOrAddComponent ensures the card-back sprite has a UISpriteRenderer, so spriteInfo can
        // be assigned.
        CardBack = Click1.Find<SpriteRenderer>("huangjing/zhuti/kapai").GetOrAddComponent<UISpriteRenderer>();
        CardBack.spriteInfo = config.GetMemoryIconBack();
        switch (config.rarity)
        {
            case 1:
                ForeRarity = Click2.FindObject("zhuti/r");
                BackRarity = Click1.FindObject("huangjing/zhuti/1/r");
                break;
            case 2:
                ForeRarity = Click2.FindObject("zhuti/s");
                BackRarity = Click1.FindObject("huangjing/zhuti/1/s");
                break;
            case 3:
                ForeRarity = Click2.FindObject("zhuti/sr");
                BackRarity = Click1.FindObject("huangjing/zhuti/1/sr");
                break;
            case 4:
                ForeRarity = Click2.FindObject("zhuti/ssr");
                BackRarity = Click1.FindObject("huangjing/zhuti/1/ssr");
                break;
        }
        ForeRarity.SetActiveEx(true);
        BackRarity.SetActiveEx(true);

        // Moving the front-card UI under a Click2 node makes it show and hide together with
        // Click2.
        CardForeRoot.transform.SetParent(Click2.Find<Transform>("zhuti/kaipai/Memory"));
        CardForeRoot.transform.Init();

        CardFore = CardForeRoot.transform.Find("VELDEBEXMaskImage/Icon").GetComponent<UIImage>();
        CardFore.spriteInfo = config.GetFGIcon();
        CardForeFrame = CardForeRoot.transform.Find("MemoryFrame").GetComponent<UIImage>();
        CardForeFrame.spriteInfo = config.GetMemoryFGFrame();
        CardFore.rectTransform.anchoredPosition = config.Pos;

        // The number of visible stars equals the rarity, up to Stars.Length.
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActiveEx(i < config.rarity);
        }

        Name.text = config.name;
    }

    public void OnClick()
    {
        switch (state)
        {
            case State.WaitLotteryCard:
                // StopAllCoroutines before each new stage matters in WaitChange: FlipCard is still
                // waiting to start Change on its own. Stopping it means a tap starts Change once,
                // not twice.
                StopAllCoroutines();
                StartCoroutine(LotteryCard());
                break;
            case State.LotteryCard:
                break;
            case State.WaitFlipCard:
                StopAllCoroutines();
                StartCoroutine(FlipCard());
                break;
            case State.FlipCard:
                break;
            case State.WaitChange:
                StopAllCoroutines();
                StartCoroutine(Change());
                break;
            case State.Change:
                break;
            case State.WaitExit:
                Skip();
                break;
            default:break;
        }
    }

    /// <summary>
    /// Switches from Idle to Click1, swaps backgrounds after 2 seconds and accepts the next tap
    /// after 3 seconds in total.
    /// </summary>
    IEnumerator LotteryCard()
    {
        SkipBtn.SetActiveEx(false);
        Idle.SetActiveEx(false);
        Click1.SetActiveEx(true);
        state = State.LotteryCard;
        yield return Yielders.GetWaitForSeconds(2f);

        Bg1.SetActiveEx(false);
        Bg2.SetActiveEx(true);
        yield return Yielders.GetWaitForSeconds(1f);
        SkipBtn.SetActiveEx(true);
        state = State.WaitFlipCard;
    }

    /// <summary>
    /// Click2 appears over Click1, which is hidden 0.5 seconds later. The stage ends 2.5 seconds
    /// after it starts.
    /// </summary>
    IEnumerator FlipCard()
    {
        SkipBtn.SetActiveEx(false);
        Click2.SetActiveEx(true);
        state = State.FlipCard;
        yield return Yielders.GetWaitForSeconds(0.5f);
        Click1.SetActiveEx(false);
        yield return Yielders.GetWaitForSeconds(2f);
        SkipBtn.SetActiveEx(true);
        if(MemoryLotteryModel.lotteryRoleCoin >= 0)
        {
            // In the role-coin case, Change starts by itself after 1.5 seconds unless a tap in
            // WaitChange starts it sooner.
            state = State.WaitChange;

            yield return Yielders.GetWaitForSeconds(1.5f);
            StartCoroutine(Change());
        }
        else
        {
            state = State.WaitExit;
        }
    }

    /// <summary>
    /// Shows RoleCoin, hides Click2 after 1 second, and reaches WaitExit 2.5 seconds after
    /// starting.
    /// </summary>
    IEnumerator Change()
    {
        SkipBtn.SetActiveEx(false);
        RoleCoin.SetActiveEx(true);
        state = State.Change;
        yield return Yielders.GetWaitForSeconds(1f);
        Click2.SetActiveEx(false);
        yield return Yielders.GetWaitForSeconds(1.5f);
        SkipBtn.SetActiveEx(true);
        state = State.WaitExit;
    }

    public void Skip()
    {
        // The role-coin result goes straight to MainScene. Otherwise the scene switch state is set
        // first, then the AVG for the memory's call_memory starts.
        if(MemoryLotteryModel.lotteryRoleCoin >= 0)
        {
            NavigateController.SwitchScene<MainScene>();
        }
        else
        {
            var config = ConfigModel<MemoryConfig>.Get(MemoryLotteryModel.resultIds[0], loadResult: true);
            NavigateController.SwitchState = SceneSwitchState.MemoryLotteryToAvg;
            YLAVGView.SwitchToAVG(config.call_memory);
        }
    }
    /// <summary>
    /// Shares a screen capture with a localized title and a fixed text.
    /// </summary>
    public void OnShare()
    {
        ShareData _data = new ShareData();
        _data.type = ShareShowType.Text_Image;
        _data.title = TextConfig.Tr(60134);
        _data.text = "#$276e4a$#";
        ShareSDKHelp.I.ShareByCaptureScreen(_data);
    }
}
