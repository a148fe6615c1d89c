using System;
using UnityEngine;

/// <summary>
/// Which part of the shared CommonView a full view wants: TopLeft shows the top bar and the left
/// buttons, Top the top bar only; None and Conflict (a view with its own bar) hide it. Dialogs keep
/// what is shown under them.
/// </summary>
public enum AidViewType
{
    None,
    TopLeft,
    Top,
    Conflict,
}

/// <summary>
/// Buttons of an alert: Confirm has one button; the other two have OK and cancel, and with
/// OkOrBuyAndCancel the OK label turns into top-up when the cost cannot be paid. Values follow the
/// dialog table's alert_type.
/// </summary>
public enum AlertBtnType
{
    Confirm = 1,
    OkAndCancel = 2,
    OkOrBuyAndCancel = 3,
}

public delegate void AlertTrueCallback();

/// <summary>
/// Load and open callback: gets the loaded GameObject or the opened view.
/// </summary>
public delegate void Callback_Object(object obj);

public delegate void Callback_Prefab(GameObject prefab);

/// <summary>
/// Marks a "__Controller_Action" method as a network reply handler.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class HandlerAttribute : Attribute
{
}

/// <summary>
/// Gives a view's prefab path; without one the path is ViewPath's default for the view's name.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ViewAssetAttribute : Attribute
{
    public string Path;

    public ViewAssetAttribute(string path = null)
    {
        Path = path;
    }
}
