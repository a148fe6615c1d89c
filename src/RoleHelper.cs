/// <summary>
/// Checks of one role against a condition list.
/// </summary>
public static class RoleHelper
{
    /// <summary>
    /// Whether the role meets the element conditions of the list (an element, or one of several);
    /// other conditions are about the player, not the role, and do not rule it out.
    /// </summary>
    public static bool IsMatchCondition(RoleModel role, Condition condition)
    {
        if (condition == null)
        {
            return true;
        }
        foreach (ConditionUnit unit in condition)
        {
            if (unit.type == ConditionType.RoleElement && role.Config.element != unit.values[0])
            {
                return false;
            }
            if (unit.type == ConditionType.RoleElementMore && !unit.values.Contains(role.Config.element))
            {
                return false;
            }
        }
        return true;
    }
}
