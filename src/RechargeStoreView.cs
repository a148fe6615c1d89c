/*
 * Recharge store page that requests the product list on Start, builds one tab per key of the
 * model's TabRechargeDict, and lists the selected tab's items sorted by their sort value. A
 * successful pay event from the channel singleton requests the products again, which rebuilds the
 * tabs and reselects the first one. Clicking an item opens RechargePurchaseView with it. A refresh
 * button sends a heartbeat, then stays locked for a RefreshInterval-second countdown driven by
 * Update.
 */
using System.Collections.Generic;
using UnityEngine;
using DrariRo.ChannelSDK;

public class RechargeStoreView : ViewController, ITableViewDataSource
{
    #region 组件
    /// <summary>
    /// 列表
    /// </summary>
    public TableViewController Table;

    /// <summary>
    /// 分页
    /// </summary>
    public TabControl TabControl;

    /// <summary>
    /// 分页组件
    /// </summary>
    public RectTransform TabControlRect;

    /// <summary>
    /// 没有商品提示
    /// </summary>
    public UIText NoProductTips;
    #endregion


    /// <summary>
    /// Seconds the refresh button stays locked after a heartbeat; copied into CountDown on each
    /// accepted click.
    /// </summary>
    protected int RefreshInterval = 10;
    protected List<TabControlEntry> mTabControlEntries = new List<TabControlEntry>();

    #region Singleton

    /// <summary>
    /// 当前分页
    /// </summary>
    protected string mTabName;

    /// <summary>
    /// 充值数据
    /// </summary>
    protected RechargeCommodityDataVo mRechargeData;

    /// <summary>
    /// 点击的充值数据
    /// </summary>
    protected RechargeCommodityDataVo mClickRechargeData;

    /// <summary>
    /// 商品列表
    /// </summary>
    protected List<RechargeCommodityDataVo> mCommoditys;

    /// <summary>
    /// 商店分页信息
    /// </summary>
    protected Dictionary<string, List<RechargeCommodityDataVo>> mTabRechargeDict;
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// CurrTime, TimeStart and CountDown form the refresh cooldown; OnRefreshStatusClick starts it
    /// and Update counts it down.
    /// </summary>
    private float CurrTime;
    private bool TimeStart;
    private int CountDown = 10;

    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.NeedCommonView;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.TopLeft;
        }
    }

    public override string ViewNameStr
    {
        get
        {
            return "";
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The pay listener is added only on channel builds while the singleton is alive, and
        // OnDisable runs the same test before removing it.
        if (LanraLorHelper.IsChannelBuild && MonoSingleton<LanraLor>.IsAlive)
        {
            MonoSingleton<LanraLor>.Instance.AddListener("pay", onPayHandler);
        }
    }

    private void OnDisable()
    {
        if (LanraLorHelper.IsChannelBuild && MonoSingleton<LanraLor>.IsAlive)
        {
            MonoSingleton<LanraLor>.Instance.RemoveListener("pay", onPayHandler);
        }
    }

    private void onPayHandler(RespState state, ChannelType type, System.Collections.Hashtable data)
    {
        // Only success refreshes the products; a failed payment leaves the list as it is.
        if (state == RespState.Success)
        {
            MysteryShopRequest.GetProducts(GetProductsCallback);
        }
        else if (state == RespState.Fail)
        {
        }
    }

    private void Start()
    {
        MysteryShopRequest.GetProducts(GetProductsCallback);
    }

    private void GetProductsCallback()
    {
        mTabRechargeDict = ModelMgr.GetInstance().GetModel<RechargeCommodityDataModel>().TabRechargeDict;
        CreateTabControl();
    }
    #endregion
    #region 功能逻辑方法


    #endregion

    public override void RefreshUI()
    {
        base.RefreshUI();
        Table.Reload();
    }

    protected void CreateTabControl()
    {
        mTabControlEntries.Clear();
        if (mTabRechargeDict != null && mTabRechargeDict.Count > 0)
        {
            TabControlRect.SetActiveEx(true);
            foreach (var key in mTabRechargeDict.Keys)
            {
                mTabControlEntries.Add(new TabControlEntry(key));
            }
            TabControl.BindTabs(mTabControlEntries);
            // Selects the first tab directly, so the list shows tab 0's items without a tab event;
            // tab order follows the dictionary's key order.
            OnTabChanged(0, null);
        }
        else
        {
            TabControlRect.SetActiveEx(false);
        }
    }

    #region event

    public void OnTabChanged(int index, GameObject go)
    {
        if (mTabRechargeDict != null && mTabRechargeDict.Count >= index &&
            mTabControlEntries != null && mTabControlEntries.Count >= index &&
            mTabRechargeDict.TryGetValue(mTabControlEntries[index].TabHeadTitle, out mCommoditys))
        {
            // Sorts the model's list in place, ascending by sort; equal values return 0, and
            // List.Sort does not keep their order.
            mCommoditys.Sort(Sort);
        }
        Table.Reload();
    }

    protected int Sort(RechargeCommodityDataVo a1, RechargeCommodityDataVo a2)
    {
        if (a1.sort.CompareTo(a2.sort) != 0)
        {
            return a1.sort.CompareTo(a2.sort);
        }
        return 0;
    }

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(230, 260);
    }

    public int OnCellCountGet(TableViewController table)
    {
        // A table reload asks for the count, so this also shows the no-product tip when the tab
        // has no list or an empty one.
        NoProductTips.gameObject.SetActiveEx(mCommoditys == null || mCommoditys.Count == 0);
        return mCommoditys == null ? 0 : mCommoditys.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // mRechargeData is only scratch for the cell being drawn and ends up holding the last cell
        // updated.
        mRechargeData = mCommoditys[cell.Index];
        if (mRechargeData == null)
        {
            return;
        }
        (cell as StoreItemIcon).SetRechargeInfo(mRechargeData);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        mClickRechargeData = mCommoditys[cell.Index];
        if (mClickRechargeData == null)
        {
            return;
        }
        // The callback reads mClickRechargeData when the view has opened, so it gets the item
        // clicked last.
        Navigation.OpenViewAsync<RechargePurchaseView>(false, ret =>
        {
            (ret as RechargePurchaseView).SetRechargeInfo(mClickRechargeData);
        });
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {

    }

    public void OnRefreshStatusClick()
    {
        // During the countdown a click only shows text 10000009; otherwise the countdown restarts
        // and a heartbeat is sent.
        if (TimeStart && CountDown > 0)
        {
            TextChangedView.AddChangedAndShow(TextConfig.Tr(10000009));
            return;
        }
        CountDown = RefreshInterval;
        CurrTime = Time.time;
        TimeStart = true;
        HeartBeatRequest.SendHeartBeat();
    }

    void Update()
    {
        if (TimeStart)
        {
            if (Time.time - CurrTime >= 1f)
            {
                CountDown--;
                // Adding one second to CurrTime, rather than resetting it to Time.time, keeps the
                // ticks on whole seconds from the click. With RefreshInterval 10 and a click at
                // 5.0, CountDown reaches 0 at or after 15.0 and the lock ends. A long frame counts
                // only one tick, and the rest follow on later frames.
                CurrTime = CurrTime + 1f;
                if (CountDown <= 0)
                {
                    TimeStart = false;
                }
            }
        }
    }
    #endregion
}
