/// <summary>
/// The grid controller of AutoQuestListView's prefab (QuestUI.Prepare puts it on the blank one,
/// whose base controller lays out no cells); a cell is named after its row (Cell0, Cell1...),
/// however the pool reuses the cells, so that a click finds it.
/// </summary>
public class QuestGrid : GridListController
{
    protected override void UpdateTableCells()
    {
        base.UpdateTableCells();
        foreach (TableViewCell cell in GetUsedCells())
        {
            cell.name = "Cell" + cell.Index;
        }
    }
}
