/*
 * Lets a coroutine yield until the given UpdateDownloadFiles delegate returns false. Unity polls
 * keepWaiting each frame, which calls the delegate.
 */
using UnityEngine;

public class WaitUpdateDownloadFiles : CustomYieldInstruction
{
    private UpdateDownloadFiles mKeepWaitingFunc;

    public override bool keepWaiting
    {
        get
        {
            return mKeepWaitingFunc();
        }
    }

    public WaitUpdateDownloadFiles(UpdateDownloadFiles keepWaitingFunc)
    {
        mKeepWaitingFunc = keepWaitingFunc;
    }
}
