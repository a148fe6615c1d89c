using UnityEngine;

/// <summary>
/// The trump screen (HomeView, PlayerTrumpPage, DailyActivityCell). TagHeader's tabs: 0 the trumps
/// held (TrumpPage), 1 and 2 the same list in batch sell and batch decompose mode, 3 the helper
/// element trumps (HelperPage). Opened to choose a trump (TrumpModel.TrumpFor set), a click on a
/// trump opens TrumpInfoView, whose UseBtn takes it.
/// </summary>
public class TrumpListView : ViewController
{
    public TabHeader TagHeader;
    public WareHouseTrumpPage TrumpPage;
    public PlayerTrumpPage HelperPage;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.NeedCommonView; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.TopLeft; }
    }

    protected override void Awake()
    {
        base.Awake();
        TrumpModel.ResetBatchProperty();
        TagHeader.TabTargets = new[]
        {
            new TabTarget { Target = TrumpPage.gameObject }, new TabTarget(), new TabTarget(),
            new TabTarget { Target = HelperPage.gameObject },
        };
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        ModelMgr.GetInstance().GetModel<RedDotDataModel>().SetTrumpTabRedDot(TagHeader);
        if (HelperPage.gameObject.activeSelf)
        {
            HelperPage.RefreshUI();
        }
        else
        {
            TrumpPage.RefreshUI();
        }
    }

    public void OnTabChanged(int index, GameObject page)
    {
        TrumpModel.ResetBatchProperty();
        if (index == 1)
        {
            TrumpModel.SetBatchSellState();
        }
        else if (index == 2)
        {
            TrumpModel.SetBatchDecomposeState();
        }
        TrumpPage.SetActiveEx(index < 3);
        HelperPage.SetActiveEx(index == 3);
        RefreshUI();
    }

    private void __User_SetHelperTrump()
    {
        RefreshUI();
    }

    protected override void OnDestroy()
    {
        TrumpModel.TrumpFor = TrumpChooseFrom.None;
        TrumpModel.ResetBatchProperty();
        base.OnDestroy();
    }
}
