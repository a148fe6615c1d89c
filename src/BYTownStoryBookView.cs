/*
 * Lists the town stories the player has reached in a grid of 500 by 120 cells; a click switches to
 * the AVG scene and replays the chosen story.
 */
using UnityEngine;

/// <summary>
/// Town (BaiYe) story book: the town stories the player has reached; a click replays one.
/// </summary>
public class BYTownStoryBookView : SubGridBookBriefInfoView<StoryTownConfig>
{
    public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }
    public override ViewQueue MyViewQueue { get { return ViewQueue.NeedCommonView; } }

    protected override void Awake()
    {
        base.Awake();
        GridCellVector2 = new Vector2(500f, 120f);
        // The order matters: the book configs are set and the book type and tab chosen before
        // GetNetBookInfo asks for gallery data.
        SetJumpInfo();
        SetBookConfigs();
        BookModel.SelectedBookType = BookType.Story;
        BookModel.SelectedBookTabType = BookTabType.Story_BYTown;
        GetNetBookInfo();
    }

    public override void RefreshUI()
    {
        SetSelectedBookInfo();
    }

    public override void __Gallery_get()
    {
        // The page is replaced by the town list and the grid reloaded, so cell indexes in the
        // click and update handlers point into this list.
        PageBookConfigs = BookModel.BYTownStoryBookConfigs;
        GridView.Reload();
    }

    protected override void SetBookConfigs()
    {
        base.SetBookConfigs();
        BookModel.SetBYTownStoryBookInfos();
    }

    protected override void SetSelectedBookInfo()
    {
        StoryBookInfoView info = BookInfoView as StoryBookInfoView;
        if (info != null)
        {
            info.SetBookConfig(SelectedBookConfig);
        }
    }

    public override void OnCellClick(TableViewController table, TableViewCell cell)
    {
        // The switch state and the current AVG are set before the scene switch; the story model is
        // looked up by the clicked row's id.
        NavigateController.SwitchState = SceneSwitchState.BookToAvg;
        StoryRequest.CurrentAVG = StoryModel.Get(PageBookConfigs[cell.Index].id);
        YLAVGView.SwitchToAVG(PageBookConfigs[cell.Index].file_name);
    }

    public override void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as MainStoryBookItem).SetBookConfig(PageBookConfigs[cell.Index]);
    }
}
