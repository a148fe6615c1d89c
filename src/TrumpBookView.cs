/*
 * Fills a grid of trump book entries and a detail panel from BookModel. Awake sizes the grid
 * cells, prepares the book state and asks for the book info. When __Gallery_get runs, the page
 * list becomes BookModel.TrumpBookConfigs and the grid reloads, and each cell is then filled from
 * its own config.
 */
using UnityEngine;

/// <summary>
/// Trump book: every trump with a gallery number, those the player has drawn shown, with the
/// selected trump's details.
/// </summary>
public class TrumpBookView : SubGridBookBriefInfoView<TrumpConfig>
{
    public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }
    public override ViewQueue MyViewQueue { get { return ViewQueue.NeedCommonView; } }

    protected override void Awake()
    {
        base.Awake();
        GridCellVector2 = new Vector2(125f, 135f);
        SetJumpInfo();
        SelectedIndex = 0;
        SetBookConfigs();
        BookModel.SelectedBookType = BookType.Trump;
        BookModel.SelectedBookTabType = BookTabType.Trump;
        GetNetBookInfo();
    }

    public override void RefreshUI()
    {
        SetSelectedBookInfo();
    }

    public override void __Gallery_get()
    {
        PageBookConfigs = BookModel.TrumpBookConfigs;
        GridView.Reload();
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetTrumpBookInfos();
    }

    protected override void SetSelectedBookInfo()
    {
        base.SetSelectedBookInfo();
        // The as-cast means a BookInfoView of another type gets no trump details instead of
        // throwing.
        TrumpBookInfoView info = BookInfoView as TrumpBookInfoView;
        if (SelectedBookConfig != null && info != null)
        {
            info.SetBookConfig(SelectedBookConfig);
        }
    }

    public override void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        // cell.Index indexes PageBookConfigs directly, so the grid must not report more cells than
        // the list holds.
        CurrBookConfig = PageBookConfigs[cell.Index];
        SubGridBookItem<TrumpConfig> item = cell as SubGridBookItem<TrumpConfig>;
        item.SetBookConfig(CurrBookConfig);
        // Name and icon are written only for trumps the player has drawn; other cells keep what
        // SetBookConfig and the base call show.
        if (CurrBookConfig.IsGet)
        {
            item.RoleName.text = CurrBookConfig.trump_name;
            item.Icon.spriteInfo = CurrBookConfig.GetIcon();
        }
        base.OnCellUpdate(table, cell);
    }
}
