using System.Collections.Generic;

/// <summary>
/// The labels of a sort or filter panel: one row per SortType (id = its number), values = the
/// labels in option order. A label the table lacks shows as the panel and option number.
/// </summary>
public class SortstringConfig : ConfigModel<SortstringConfig>
{
    public int id;
    public List<string> values;

    public static string GetString(SortType type, int index)
    {
        SortstringConfig row = Get((int)type, true);
        if (row != null && row.values != null && index >= 0 && index < row.values.Count)
        {
            return row.values[index];
        }
        return type + " " + index;
    }

    /// <summary>
    /// Null when the table has no row for the panel.
    /// </summary>
    public static string[] GetStrings(SortType type)
    {
        SortstringConfig row = Get((int)type, true);
        if (row == null || row.values == null)
        {
            return null;
        }
        return row.values.ToArray();
    }
}
