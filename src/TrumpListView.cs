using UnityEngine;

/// <summary>
/// The trump screen (HomeView, PlayerTrumpPage, DailyActivityCell). TagHeader's tabs: 0 the trumps
/// held (TrumpPage), 1 and 2 the same list in batch sell and batch decompose mode, 3 the helper
/// element trumps (HelperPage). Opened to choose a trump (TrumpModel.TrumpFor set), a click on a
/// trump opens TrumpInfoView, whose UseBtn takes it. Awake wires what the prefab wires: the list
/// page's buttons and one helper slot per element.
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
        TemplateButtons.Wire(TrumpPage.Sell, TrumpPage.OnClickBatchSell);
        TemplateButtons.Wire(TrumpPage.Broken, TrumpPage.OnClickBatchBroken);
        TemplateButtons.Wire(TrumpPage.Ok, TrumpPage.OnOkClick);
        TemplateButtons.Wire(TrumpPage.Cancel, TrumpPage.OnCancelClick);
        TemplateButtons.Wire(TrumpPage.BatchChooseBtn, TrumpPage.BatchChoose);

        TeamTrumpIcon[] icons = HelperPage.ElementTrumps;
        int slots = PlayerModel.I.HelperTrumps.Length;
        if (icons.Length > 0 && icons.Length < slots)
        {
            TeamTrumpIcon[] all = new TeamTrumpIcon[slots];
            for (int i = 0; i < slots; i++)
            {
                all[i] = i < icons.Length ? icons[i] : Instantiate(icons[0], icons[0].transform.parent);
                all[i].name = "ElementTrump" + i;
                all[i].Index = i;
                all[i].tableViewController = null;
                TemplateButtons.Wire(all[i].gameObject, all[i].OnCellClick);
            }
            HelperPage.ElementTrumps = all;
        }
        GameObject main = new GameObject("MainElementBtn");
        main.transform.SetParent(HelperPage.transform, false);
        TemplateButtons.Wire(main, HelperPage.SetMainElementTrump);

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
