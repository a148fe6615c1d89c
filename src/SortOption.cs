/*
 * Shows the role sort label for a RoleSortType, looked up by its integer value.
 */
using UnityEngine;

public class SortOption : TableViewCell
{
    public UIText sortName;
    public static Vector2 CellSize = new Vector2(205, 61);

    public void SetModel(RoleSortType type)
    {
        sortName.text = SortstringConfig.GetString(SortType.Role, (int)type);
    }

}
