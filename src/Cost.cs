using System.Collections.Generic;

/// <summary>
/// What something costs: a list of units, in JSON an array of {type, id, num}.
/// </summary>
public class Cost : List<CRUnit>
{
    /// <summary>
    /// The first unit, or null when nothing is asked.
    /// </summary>
    public CRUnit Unit
    {
        get { return Count > 0 ? this[0] : null; }
    }

    /// <summary>
    /// Whether the player holds every unit times the given count.
    /// </summary>
    public bool HaveEnough(int times)
    {
        foreach (CRUnit unit in this)
        {
            if (!unit.HaveEnough(times))
            {
                return false;
            }
        }
        return true;
    }
}
