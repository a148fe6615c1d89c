/*
 * Runs a callback repeatedly on its own named thread, waiting SleepTime milliseconds between
 * calls, until Stop signals the exit event.
 */
using System;
using System.Threading;

public sealed class NetThread
{
    private Thread mThread;
    private AutoResetEvent mExitEvent;
    private readonly string mThreadName;
    private readonly Action mThreadCallback;

    public int SleepTime { get; private set; }

    public NetThread(string name, int sleepTime, Action callback, bool isBackground = true)
    {
        this.SleepTime = sleepTime;
        this.mThreadName = name;
        this.mThreadCallback = callback;
        this.mExitEvent = new AutoResetEvent(false);
        this.mThread = new Thread(Process) { Name = mThreadName, IsBackground = isBackground };
    }

    public void Run()
    {
        mThread.Start();
        Utils.Log("Run Thread: " + mThread.Name);
    }

    public void Stop()
    {
        mExitEvent.Set();
        if (mThread != null)
        {
            // Abort ends the thread even while it is inside the callback, where it could not yet
            // see the exit event.
            mThread.Abort();
        }
        mThread = null;
        Utils.Log("Stop Thread: " + this.mThreadName);
    }

    private void Process()
    {
        for (; ; )
        {
            this.mThreadCallback.Invoke();
            // The callback runs before the first wait. WaitOne returns true only once Stop sets
            // the event; otherwise the loop runs again after SleepTime.
            if (mExitEvent.WaitOne(SleepTime))
            {
                break;
            }
        }
    }
}
