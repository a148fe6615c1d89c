using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared WaitForSeconds instances, one per duration, so coroutines do not allocate a new one for
/// every wait.
/// </summary>
public static class Yielders
{
    private static readonly Dictionary<float, WaitForSeconds> mWaits = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds GetWaitForSeconds(float seconds)
    {
        WaitForSeconds wait;
        if (!mWaits.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            mWaits[seconds] = wait;
        }
        return wait;
    }
}
