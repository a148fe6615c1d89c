using System.Collections.Generic;

/// <summary>
/// What a buff or passive skill changes: a list of (BuffType, value) pairs, in JSON an array of
/// {name, value} with name the BuffType number.
/// </summary>
public class Operation : List<OperationUnit>
{
    /// <summary>
    /// The first pair, or null when there is none.
    /// </summary>
    public OperationUnit Unit
    {
        get { return Count > 0 ? this[0] : null; }
    }

    /// <summary>
    /// Writes each pair into the buff's properties.
    /// </summary>
    public void Calculate(Com_BuffData buff)
    {
        foreach (OperationUnit unit in this)
        {
            buff.property[unit.name] = unit.value;
        }
    }
}

public class OperationUnit
{
    public BuffType name;
    public int value;
}
