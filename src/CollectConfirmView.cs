/*
 * A confirm dialog for handing in one collectable item. SetCollectInfo takes the item config,
 * resolves its ItemConfig and CRUnit, resets the count to 1, and draws the name, description, icon
 * and held amount. The count then changes through the input field and the minus and plus buttons.
 * Every change passes through SetCollectValue, which clamps the count and updates the button, the
 * field and the experience tip. Confirm sends the collect request with the item id, the count and
 * the current activity id; the callback shows a message and closes the dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CollectConfirmView : ViewController 
{
    public InputField CountInput;
    public RectTransform AniTrans;
    public ResourceIcon ResIcon;
    public UIText TitleText;
    public UIText NameText;
    public UIText DesText;
    public UIText TipText;
    public UIText HaveCountText;
    public UIImage HaveIcon;
    public VELDEBEXButton BtnOk;

    //---外部set
    protected ItemConfig mItemConfig;
    protected CollectItemConfig mCollectItem;
    protected OperateActivityData mOperateActData;

    //---默认设置
    protected const int DefaultCollectNum = 1;  //--默认收集道具的数量
    protected int mOperateCount = 1; //--当前操作的数量
    /// <summary>
    /// Placeholder item unit, used until SetCollectInfo replaces it with the config's own unit.
    /// </summary>
    protected CRUnit mCRUnit = new CRUnit {type = CRUnit.Type.item};
    /// <summary>
    /// Rich-text wrapper used to draw a held amount of zero or less in red.
    /// </summary>
    protected string RedFormat = "<color=red>{0}</color>";

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    protected override void Awake()
    {
        base.Awake();
        ResIcon.OnCreate();
        // The activity data is taken at wake time, but its current activity is read only when
        // confirming.
        mOperateActData = ModelMgr.GetInstance().GetModel<OperateActivityData>();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }

    public void SetCollectInfo(CollectItemConfig collect)
    {
        mCollectItem = collect;
        mItemConfig = mCollectItem.GetItem();
        // GetCRUnit supplies both the icon and the held amount, num, which bounds the count.
        mCRUnit = mCollectItem.GetCRUnit();

        mOperateCount = 1;

        SetItemInfo();
        SetCRUnit();
        SetCollectValue();
    }

    protected void SetCRUnit()
    {
        if (mCRUnit == null)
        {
            return;
        }

        ResIcon.SetCrUnit(mCRUnit, false, false);
        // A positive amount is drawn as is; otherwise it is drawn in red, e.g. 0 becomes
        // <color=red>0</color>.
        HaveCountText.SetText(mCRUnit.num > 0 ? mCRUnit.num.ToString() : string.Format(RedFormat, mCRUnit.num));
    }

    protected void SetItemInfo()
    {
        NameText.SetText(mItemConfig == null ? string.Empty : mItemConfig.item_name);
        DesText.SetText(mItemConfig == null ? string.Empty : mItemConfig.description);
    }

    protected void SetCollectValue()
    {
        // Both bounds are enforced here. When the amount held is 0 the count is still 1,
        // and the confirm button is disabled.
        if (mCRUnit != null && mOperateCount > mCRUnit.num)
        {
            mOperateCount = mCRUnit.num;
        }
        if (mOperateCount < 1)
        {
            mOperateCount = 1;
        }
        // Example: when holding 3, pressing plus at 3 gives 4, which is clamped back to 3 and
        // leaves the button enabled. A null unit leaves only the lower bound, and the button stays
        // enabled.
        BtnOk.SetEnabled(mCRUnit == null || mOperateCount <= mCRUnit.num);
        CountInput.text = mOperateCount.ToString();
        TipText.SetText(TextConfig.Tr(11900043, mCollectItem.GetCollectVaule(mOperateCount))); //--提交该道具可领取{0}经验
    }

    #region Button CallBack

    //--确定收集
    public void OnConfirmClick()
    {
        // With no current activity, the request carries 0 as the activity id.
        CollectActRequest.CollectItem(mItemConfig.item_id, mOperateCount,mOperateActData.currAct == null ? 0 : mOperateActData.currAct.act_id,onCollectItemCallback);
    }

    private void onCollectItemCallback()
    {
        TextChangedView.AddChangedAndShow(TextConfig.Tr(10200120));
        OnCloseClick();
    }

    #endregion

    #region button listener

    //--输入数量改变事件
    public void InputChange(string count)
    {
        // The text is parsed from the field itself. Input that cannot be parsed yields 0 and is
        // raised to 1, e.g. "abc" becomes 1.
        int.TryParse(CountInput.text, out mOperateCount);
        if (mOperateCount < 1)
        {
            mOperateCount = 1;
            SetCollectValue();
            return;
        }
        if (mOperateCount > mCRUnit.num)
        {
            mOperateCount = mCRUnit.num;
            SetCollectValue();
            return;
        }

        SetCollectValue();
    }

    public void OnLeftClick()
    {
        // There is no bound check here; SetCollectValue pulls the count back, so pressing minus at
        // 1 leaves it at 1.
        mOperateCount--;
        SetCollectValue();
    }

    public void OnRightClick()
    {
        mOperateCount++;
        SetCollectValue();
    }

    #endregion button listener

    #region animation listener

    public void OnViewOpenBegan()
    {
        // Opening pops the panel: it scales to 1.1 over 0.1 seconds, then back to 1 over 0.08
        // seconds.
        AniTrans.DOScale(Vector3.one*1.1f, 0.1f)
            .OnComplete(() =>
            {
                AniTrans.DOScale(Vector3.one, 0.08f);
            });
    }

    public void OnViewOpenEnded()
    {
    }

    public void OnViewCloseBegan()
    {
    }

    public void OnViewCloseEnded()
    {
    }

    #endregion animation listener
}
