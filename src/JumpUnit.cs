using System.Collections.Generic;

/// <summary>
/// Where a button or a guide step leads: a scene and a view, with the view's values as text. It
/// holds data only; NavigateController does the jump.
/// </summary>
public class JumpUnit
{
    public string scenename;
    public string viewname;
    public List<string> values = new List<string>();
    /// <summary>
    /// The guide step that asked for the jump, if any.
    /// </summary>
    public GuideConfig guide;

    public void Enter()
    {
        NavigateController.JumpTo(this);
    }
}

/// <summary>
/// A row's jump targets, in JSON an array of {scenename, viewname, values}.
/// </summary>
public class JumpList : List<JumpUnit>
{
    /// <summary>
    /// The first target, or null when there is none.
    /// </summary>
    public JumpUnit Unit
    {
        get { return Count > 0 ? this[0] : null; }
    }
}
