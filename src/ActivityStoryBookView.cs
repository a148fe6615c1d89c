/*
 * Lists the story entries found in the main activities' gallery id lists, as StoryTownConfig rows,
 * and replays one on click. Awake sets the cell size and the book model's selection, then calls
 * GetNetBookInfo. __Gallery_get rebuilds PageBookConfigs and reloads the grid. OnCellUpdate and
 * OnCellClick both index PageBookConfigs by cell index, so they depend on the list that
 * __Gallery_get built.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Activity story book: the stories of the activities the player took part in (the gallery's
/// activity lists); a click replays one.
/// </summary>
public class ActivityStoryBookView : SubGridBookBriefInfoView<StoryTownConfig>
{
    public override AidViewType MyAidType { get { return AidViewType.TopLeft; } }
    public override ViewQueue MyViewQueue { get { return ViewQueue.NeedCommonView; } }

    protected override void Awake()
    {
        base.Awake();
        GridCellVector2 = new Vector2(500f, 120f);
        SetJumpInfo();
        BookModel.SelectedBookType = BookType.Story;
        BookModel.SelectedBookTabType = BookTabType.Story_Activity_Main;
        GetNetBookInfo();
    }

    public override void RefreshUI()
    {
        SetSelectedBookInfo();
    }

    public override void __Gallery_get()
    {
        // A fresh list is made on each call, so entries from an earlier call never pile up.
        PageBookConfigs = new List<StoryTownConfig>();
        foreach (BookModel.ActivityBookModel act in BookModel.ActivityBookDatas.GetMainActivitys())
        {
            foreach (List<int> ids in act.gallery.Values)
            {
                foreach (int id in ids)
                {
                    StoryTownConfig config = ConfigModel<StoryTownConfig>.Get(id, true);
                    // Unknown ids (a null config) are skipped, and a config already in the list is
                    // not added again, so a story listed under two activities gets one cell.
                    if (config != null && !PageBookConfigs.Contains(config))
                    {
                        // Every listed entry is marked as got before the grid reloads, so cells
                        // show it as owned.
                        config.IsGet = true;
                        PageBookConfigs.Add(config);
                    }
                }
            }
        }
        GridView.Reload();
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
        NavigateController.SwitchState = SceneSwitchState.BookToAvg;
        // The same cell index picks both the story model (by the config's id) and the file name
        // passed to SwitchToAVG.
        StoryRequest.CurrentAVG = StoryModel.Get(PageBookConfigs[cell.Index].id);
        YLAVGView.SwitchToAVG(PageBookConfigs[cell.Index].file_name);
    }

    public override void OnCellUpdate(TableViewController table, TableViewCell cell)
    {
        (cell as ActivityStoryBookItem).SetBookConfig(PageBookConfigs[cell.Index]);
    }
}
