/*
 * Shows the lottery result dialog. When lotteryRoleCoin is non-negative it displays a role-coin
 * item with that amount. Otherwise it displays the memory for the first result id, with matching
 * tip and button texts. GotoMemory closes the dialog and then opens either the store on its
 * role-coin tab or the memory list. Clicks and long touches on either icon open an info view.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemoryLotteryResultView : ViewController
{
    public MemoryIcon memoryIcon;
    public ItemIconNew itemIcon;
    public RectTransform parentTrans;
    public GameObject tipObj;
    public Text tipText;
    public Text gotoBtnText;

    public override ViewQueue MyViewQueue => ViewQueue.DialogView;

    public override AidViewType MyAidType => AidViewType.None;

    void Start()
    {
        if (MemoryLotteryModel.lotteryRoleCoin >= 0)
        {
            memoryIcon.gameObject.SetActiveEx(false);
            itemIcon.gameObject.SetActiveEx(true);
            tipText.text = TextConfig.Tr(10102033);
            gotoBtnText.text = TextConfig.Tr(10200072);
            {
                CRUnit unit = new CRUnit();
                unit.type = CRUnit.Type.rolecoin;
                unit.num = MemoryLotteryModel.lotteryRoleCoin;
                itemIcon.SetCrUnit(unit);
            }
        }
        else
        {
            memoryIcon.gameObject.SetActiveEx(true);
            itemIcon.gameObject.SetActiveEx(false);
            tipText.text = TextConfig.Tr(10200080);
            gotoBtnText.text = TextConfig.Tr(10200040);
            var config = ConfigModel<MemoryConfig>.Get(MemoryLotteryModel.resultIds[0], loadResult: true);
            memoryIcon.SetMemory(config);
        }
    }

    public void GotoMemory()
    {
        OnCloseClick();
        if (MemoryLotteryModel.lotteryRoleCoin >= 0)
        {
            // If the store module is not open, only a notice is shown. The dialog is already
            // closed at this point.
            if (!OpenModuleConfig.CheckOpenState("StoreMainView"))
            {
                TextChangedView.AddChangedAndShow(TextConfig.Tr(10200100));
                return;
            }
            Navigation.OpenViewAsync<StoreView>(callback: (ret) =>
            {
                (ret as StoreView).OnTagChange(ShopTag.rolecoin);
            });
        }
        else
        {
            Navigation.OpenViewAsync<MemoryView>();
        }
    }

    void OnClickMemoryIcon(MemoryIcon icon)
    {
        // The info view is always filled from the first result id, whatever icon is passed in.
        Navigation.OpenViewAsync<CommonMemoryInfoView>(needHistory: false, callback: (ret) =>
        {
            (ret as CommonMemoryInfoView).SetInfo(MemoryLotteryModel.resultIds[0]);
        });
    }

    void OnLongTouchMemoryIcon(MemoryIcon icon)
    {
        OnClickMemoryIcon(icon);
    }

    void OnClickItemIconNew(ItemIconNew icon)
    {
        // The info view receives the player's current role-coin total from PlayerModel, not the
        // amount just won.
        CommonInfoViewHelper.OpenAssetInfoView(new CRUnit { type = CRUnit.Type.rolecoin, num = (int)PlayerModel.I.roleCoin });
    }

    void OnLongTouchItemIconNew(ItemIconNew icon)
    {
        OnClickItemIconNew(icon);
    }
}
