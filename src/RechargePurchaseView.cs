/*
 * Dialog that shows one recharge item's name, description, picture, price, purchase limit and
 * bonus period, and passes a buy click on to LanraLorHelper.HandlePayLogic. SetRechargeInfo must
 * be called first, since OnBuyClikk returns while no data is stored.
 */
using UnityEngine;
using DrariRo.ChannelSDK;

public class RechargePurchaseView : ViewController
{
    /// <summary>
    /// 叠加动画根节点
    /// </summary>
    public RectTransform AniTrans;

    /// <summary>
    /// 信息显示根节点
    /// </summary>
    public RectTransform InfoTrans;

    /// <summary>
    /// 获得资源图标
    /// </summary>
    public ResourceIcon icon;

    /// <summary>
    /// 描述
    /// </summary>
    public UIText Info;

    /// <summary>
    /// 名称
    /// </summary>
    public UIText Name;

    /// <summary>
    /// 货币数量
    /// </summary>
    public UIText Used;

    /// <summary>
    /// 充值内容图标
    /// </summary>
    public UIImage RechargeIcon;

    /// <summary>
    /// 货币图标
    /// </summary>
    public UIImage UsedIcon;

    public VELDEBEXButton BtnOk;

    /// <summary>
    /// 限时提示
    /// </summary>
    public UIText LimitTimeTip;

    /// <summary>
    /// 赠送活动提示
    /// </summary>
    public UIText ActivityTipText;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.DialogView;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    #region Sigleton
    protected RechargeCommodityDataVo mRechargeData;

    /// <summary>
    /// One sprite info in the Recharge atlas is reused; SetRechargeInfo only swaps its sprite name
    /// for each item.
    /// </summary>
    protected SpriteInfo mCommoditySpriteInfo = new SpriteInfo
    {
        _atlasName = "Recharge"
    };

    #endregion

    #region mbs

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    private void OnDisable()
    {
        
    }

    protected override void Awake()
    {
        base.Awake();
    }
    #endregion

    #region UI refresh
    public override void RefreshUI()
    {
        base.RefreshUI();
    }
    #endregion
    #region 功能逻辑方法


    /// <summary>
    /// 充值限时格式 变色用
    /// </summary>
    protected string LimitFormat = "#{0}#{1}#";

    /// <summary>
    /// 充值可购买格式
    /// </summary>
    protected string CanBuyFormat = "#{0}</color>";

    /// <summary>
    /// 活动格式
    /// </summary>
    protected string ActivityFormat = "#{0}#{1}</color>";


    public void SetRechargeInfo(RechargeCommodityDataVo recharge)
    {
        mRechargeData = recharge;
        // A null item is stored, but the method returns before any widget is written, so the
        // previous item's texts stay on screen.
        if (mRechargeData == null)
        {
            return;
        }

        Name.text = mRechargeData.recharge_name;
        Info.text = mRechargeData.description;

        mCommoditySpriteInfo._spriteName = mRechargeData.recharge_pic;
        RechargeIcon.spriteInfo = mCommoditySpriteInfo;
        RechargeIcon.SetNativeSize();

        // The N format adds group separators and two decimals in the current culture, e.g. 1280
        // shows as ￥ 1,280.00 under an English culture.
        Used.SetText(string.Format("￥ {0:N}", mRechargeData.Price));

        // The buy button follows CanBuy on every call.
        BtnOk.SetEnabled(mRechargeData.CanBuy);

        // Limited items show the limit and remaining count while buyable, and otherwise the
        // recharge time derived from expire_time; unlimited items clear the tip.
        if (mRechargeData.IsLimitProduct)
        {
            if (mRechargeData.CanBuy)
            {
                LimitTimeTip.SetText(string.Format(LimitFormat, mRechargeData.limit, mRechargeData.CanBuyCount));
            }
            else
            {
                LimitTimeTip.SetText(string.Format(CanBuyFormat, GameTimeTool.GetRechargeTime(mRechargeData.expire_time)));
            }
        }
        else
        {
            LimitTimeTip.SetText(string.Empty);
        }

        // The bonus tip needs IsBonus and at least one nonzero time. Text 11900036 is used when
        // start_time is 0 and 11900035 otherwise; both get the formatted start and end.
        if (mRechargeData.IsBonus && (mRechargeData.start_time != 0 || mRechargeData.end_time != 0))
        {
            ActivityTipText.SetActiveEx(true);
            if (mRechargeData.start_time == 0)
            {
                ActivityTipText.SetText(TextConfig.Tr(11900036, GameTimeTool.GetTimeStr(mRechargeData.start_time), GameTimeTool.GetTimeStr(mRechargeData.end_time)));
            }
            else
            {
                ActivityTipText.SetText(TextConfig.Tr(11900035, GameTimeTool.GetTimeStr(mRechargeData.start_time), GameTimeTool.GetTimeStr(mRechargeData.end_time)));
            }
        }
        else
        {
            ActivityTipText.SetActiveEx(false);
        }
    }

    public void OnBuyClikk()
    {
        if (mRechargeData == null)
        {
            return;
        }
        LanraLorHelper.HandlePayLogic(mRechargeData);
    }

    #endregion
}
