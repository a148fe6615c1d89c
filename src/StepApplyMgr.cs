using System.Collections.Generic;

/// <summary>
/// The start chain's milestones (StepApplyPoint): each step applies its point as it is reached,
/// in order; Applied keeps the points reached since the game started.
/// </summary>
public class StepApplyMgr
{
    public static readonly StepApplyMgr I = new StepApplyMgr();

    public readonly List<StepApplyPoint> Applied = new List<StepApplyPoint>();

    public void Apply(StepApplyPoint point)
    {
        Applied.Add(point);
        Utils.Log("Step " + point);
    }
}
