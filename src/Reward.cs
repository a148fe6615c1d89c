using System.Collections.Generic;

/// <summary>
/// What a row or a reply gives: a list of units, in JSON an array of {type, id, num}.
/// </summary>
public class Reward : List<CRUnit>
{
    /// <summary>
    /// The first unit, or null when the reward is empty.
    /// </summary>
    public CRUnit Unit
    {
        get { return Count > 0 ? this[0] : null; }
    }
}
