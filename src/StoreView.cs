/*
 * Shop page for one tag, working from all store items, which Awake sorts once. OnTagChange keeps
 * the enabled, available items under the tag's parent category, builds one tab per category and a
 * bar of the currencies they cost. Selecting a tab fills mStoreModels with that category's items,
 * and on the role-coin Other tab only role decompose rewards are kept. A cell click opens
 * BuyConfirmView and records tag, tab and tag value in StoreModel, and __Store_BuyGoods rebuilds
 * everything for the same tag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreView : ViewController, ITableViewDataSource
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
    /// 没有商品提示
    /// </summary>
    public UIText NoProductTips;

    public UIText Count;
    public UIImage Icon;
    #endregion
    #region Singleton

    /// <summary>
    /// 当前身份
    /// </summary>
    protected ShopTag mCurrentTag = ShopTag.gold;

    /// <summary>
    /// Parent category id matched against parent_cate_id; it equals (int)mCurrentTag except on the
    /// activities tag, where it is the store id passed in.
    /// </summary>
    protected int mCurrentTagValue = 1;

    /// <summary>
    /// 当前分页
    /// </summary>
    protected ShopType mCurrentTab = ShopType.UseProps;
    /// <summary>
    /// 所有数据
    /// </summary>
    protected List<StoreModel> mDatas = new List<StoreModel>();

    /// <summary>
    /// 所有商品
    /// </summary>
    protected List<StoreModel> mStoreModels = new List<StoreModel>();

    protected List<StoreModel> mCurrentTagDatas = new List<StoreModel>();

    protected TabControlEntry mTabControlEntry = new TabControlEntry();
    protected List<TabControlEntry> mTabControlEntries = new List<TabControlEntry>();

    /// <summary>
    /// Maps each category id to its tab position, type and title, letting OnTypeChange turn a tab
    /// index back into a ShopType.
    /// </summary>
    public Dictionary<int, TabEntry> mTabEntryCache = new Dictionary<int, TabEntry>();

    public struct TabEntry
    {
        public int Index;
        public ShopType Type;
        public string Name;
        public TabEntry(int index, ShopType type, string name)
        {
            Index = index;
            Type = type;
            Name = name;
        }
    }
    #endregion

    #region MonoBehaviour

    List<GameObject> currencyObjs = new List<GameObject>();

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
            return "#$30bc8b$#";
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The Icon's parent is the first currency slot and the template for more; UpdateCurrency
        // adds copies to this list.
        currencyObjs.Add(Icon.transform.parent.gameObject);
        mDatas = UserModel<StoreModel, StoreConfig>.List();
        if (mDatas == null || mDatas.Count < 1) { return; }
        mDatas.Sort(Sort);
    }

    /// <summary>
    /// Orders by parent_cate_id descending, then cate_id ascending, then sort descending; e.g.
    /// items (2,5,1), (2,3,4) and (2,3,9) sort as (2,3,9), (2,3,4), (2,5,1).
    /// </summary>
    public int Sort(StoreModel a1, StoreModel a2)
    {
        if (a1.Config.parent_cate_id != a2.Config.parent_cate_id)
        {
            //从大到小
            return -a1.Config.parent_cate_id.CompareTo(a2.Config.parent_cate_id);
        }
        else
        {
            if (a1.Config.cate_id != a2.Config.cate_id)
            {
               // 从小到大
                return a1.Config.cate_id.CompareTo(a2.Config.cate_id);
            }
            else
            {
                //从大到小
                return -a1.Config.sort.CompareTo(a2.Config.sort);
            }
        }
    }
    #endregion

    #region UI refresh
    public override void RefreshUI()
    {
        base.RefreshUI();
        Table.Reload();
    }
    #endregion

    #region event

    public void OnTagChange(ShopTag tag, int tagValue = -1)
    {
        mCurrentTag = tag;
        mCurrentTagValue = tag == ShopTag.activities ? tagValue : (int)tag;
        CreateTabControl();
        UpdateCurrency();
    }

    private void UpdateCurrency()
    {
        List<CRUnit> showCurrency = new List<CRUnit>();
        foreach (var item in mCurrentTagDatas)
        {
            CRUnit unit = item.Config.Cost.Unit;
            if (unit.type == CRUnit.Type.item)
            { 
                if (!showCurrency.Exists(u => u.id == unit.id))
                {
                    showCurrency.Add(unit);
                }
            }
            else
            {
                if (!showCurrency.Exists(u => u.type == unit.type))
                {
                    showCurrency.Add(unit);
                }
            }
        }
        var template = Icon.transform.parent.gameObject;
        // Slots only grow: with 3 currencies and 1 slot, 2 copies are made, and later tags with
        // fewer currencies hide the extras rather than destroy them.
        int length = showCurrency.Count - currencyObjs.Count;
        for (int i = 0; i < length; i++)
        {
            currencyObjs.Add(GameObject.Instantiate(template, template.transform.parent, false));
        }
        for (int i = 0; i < currencyObjs.Count; i++)
        {
            if (i < showCurrency.Count)
            {
                currencyObjs[i].SetActiveEx(true);
                var obj = currencyObjs[i];
                UIImage icon = obj.GetComponentInChildren<UIImage>();
                UIText text = obj.GetComponentInChildren<UIText>();

                icon.spriteInfo = showCurrency[i].GetSmallIcon();
                text.text = showCurrency[i].GetMax().ToString();
            }
            else
            {
                currencyObjs[i].SetActiveEx(false);
            }
        }
    }


    protected void CreateTabControl()
    {
        if (mDatas == null || mDatas.Count < 1) { return; }
        mTabEntryCache.Clear();
        mTabControlEntries.Clear();
        mCurrentTagDatas.Clear();
        // An item stays if it has the current parent category, is enabled, and has unlimited stock
        // (-1 or less), a stock refresh type, or a positive Rest.
        mCurrentTagDatas = mDatas.FindAll(m => m.Config.parent_cate_id == mCurrentTagValue && m.Config.enabled > 0 && (m.Config.stock <= -1 || m.Config.stock_refresh_type > 0 || m.Rest > 0));
        if (mCurrentTagDatas == null || mCurrentTagDatas.Count < 1) { return; }
        // Keeps the first item of each cate_id. Since the list is sorted by cate_id ascending
        // within one parent, tabs come out in ascending category order.
        var distincts = mCurrentTagDatas.WhereEx((x, i) => mCurrentTagDatas.FindIndex(z => z.Config.cate_id == x.Config.cate_id) == i);

        int index = 0;
        foreach (var item in distincts)
        {
            mTabControlEntry = new TabControlEntry(((ShopType)item.Config.cate_id).GetDescription());
            mTabControlEntries.Add(mTabControlEntry);

            // Tab index and cache index advance together, so tab i maps back to the i-th distinct
            // category.
            mTabEntryCache.AddOrReplace(item.Config.cate_id, new TabEntry(index, (ShopType)item.Config.cate_id, mTabControlEntry.TabHeadTitle));
            index++;
        }

        TabControl.BindTabs(mTabControlEntries);
    }

    public void OnTabChanged(int index, GameObject go)
    {
        OnTypeChange(index, go);
    }


    public void OnTypeChange(int index, GameObject go)
    {
        var entry = mTabEntryCache.FirstEx(x => x.Value.Index == index);
        mCurrentTab = entry.Value.Type;
        mStoreModels.Clear();
        int cate = ((int)mCurrentTab);
        if (mCurrentTagDatas == null || mCurrentTagDatas.Count < 1) { return; }
        mStoreModels = mCurrentTagDatas.FindAll(m => m.Config.cate_id == cate);

        // On the role-coin tag's Other tab, only items whose reward id matches the decompose unit
        // id of some role from UserModel are kept.
        if (mCurrentTag == ShopTag.rolecoin && mCurrentTab == ShopType.Other)
        {
            HashSet<int> DecomposeID = new HashSet<int>();
            var roles = UserModel<RoleModel, RoleConfig>.List(false);
            for (int i = 0; i < roles.Count; i++)
            {
                var id = roles[i].Config.Decompose.Unit.id;
                if (!DecomposeID.Contains(id))
                {
                    DecomposeID.Add(id);
                }
            }
            mStoreModels = mStoreModels.FindAll(m => DecomposeID.Contains(m.Config.Reward.Unit.id));
        }
        Table.Reload();
    }

   

    #endregion
    #region ITableViewDataSource

    public Vector2 OnCellSizeGet(TableViewController table, int index)
    {
        return new Vector2(230, 260);
    }

    public int OnCellCountGet(TableViewController table)
    {
        // Shows the no-product tip whenever the table asks for a count of zero.
        NoProductTips.gameObject.SetActiveEx(mStoreModels.Count == 0);
        return mStoreModels.Count;
    }

    public void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        StoreItemIcon itemIcon = cell as StoreItemIcon;
        itemIcon.SetModel(mStoreModels[cell.Index]);
    }

    public void OnCellClick(TableViewController table, TableViewCell cell)
    {
        Navigation.OpenViewAsync<BuyConfirmView>(false, ret => {
            // The tag, tab and tag value are recorded when the confirm view opens, together with
            // the item it shows.
            StoreModel.SetLastTagAndType(mCurrentTag, mCurrentTab, mCurrentTagValue);
        (ret as BuyConfirmView).SetBuyInfo(mStoreModels[cell.Index]);
        });
    }

    public void OnCellLongTouch(TableViewController table, TableViewCell cell)
    {

    }
    #endregion

    /// <summary>
    /// Rebuilds the tabs, filtering and currency bar for the current tag. Passing mCurrentTagValue
    /// keeps an activity store's id, and other tags ignore it.
    /// </summary>
    public void __Store_BuyGoods()
    {
        OnTagChange(mCurrentTag, mCurrentTagValue);
    }

    public void OnClickChangeFaith()
    {
    }
}
