/*
 * Lists each open gacha as a row and opens the draw screen for the one clicked. CheckNetwork asks
 * for the list through LotteryRequest.List with RefreshUI as its callback, so rows are rebuilt
 * from LotteryModel.LotteryList once the reply is in. A row's click index is its index in that
 * same list and is handed to LotteryMainView.SetModel. RefreshUI also puts the helper role's
 * Live2D on the navigation background.
 */
using System.Collections.Generic;

/// <summary>
/// The gacha entry: one row per open gacha (Lottery/GetList, LotteryModel.LotteryList: Row0,
/// Row1...), whose button opens LotteryMainView on it. The helper role stands on the background.
/// </summary>
public class LotterySelectView : ViewController
{
    public ListRowCell PoolRow;

    private readonly List<ListRowCell> mPools = new List<ListRowCell>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.TopLeft; }
    }

    public override string ViewNameStr
    {
        get { return "LotterySelectView"; }
    }

    public override void CheckNetwork()
    {
        LotteryRequest.List(RefreshUI);
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        List<LotteryModel> list = LotteryModel.LotteryList;
        ListRowCell.Show(PoolRow, mPools, list.Count, OnPoolClick);
        for (int i = 0; i < list.Count; i++)
        {
            mPools[i].Set(list[i].Config.gacha_name, list[i].Config.gacha_remark, true);
        }
        SetLive2D(true);
    }

    public void OnPoolClick(int index)
    {
        // The row index can reach past the current list, because FromJsonList clears and refills
        // LotteryList.
        if (index >= LotteryModel.LotteryList.Count)
        {
            return;
        }
        Navigation.OpenViewAsync<LotteryMainView>(true, ret =>
        {
            (ret as LotteryMainView).SetModel(index);
        });
    }

    public void SetLive2D(bool show)
    {
        BGNode bg = Navigation == null ? null : Navigation.Bg;
        if (bg == null)
        {
            return;
        }
        if (!show)
        {
            bg.HideLive2d();
            return;
        }
        // With no helper role found, the background is left as it was.
        RoleModel helper = UserModel<RoleModel, RoleConfig>.Get(PlayerModel.I.helper_id);
        if (helper != null)
        {
            bg.SetLive2d(helper.skin, helper.skin_star, -275, false, "BG", 1);
        }
    }
}
