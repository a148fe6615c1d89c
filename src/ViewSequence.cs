using System;
using System.Collections.Generic;

/// <summary>
/// Queue of popups (rewards, level-up, login rewards): each opens when the one before it has
/// closed, so they show one after another instead of stacking.
/// </summary>
public class ViewSequence
{
    public static readonly ViewSequence I = new ViewSequence();

    private class Entry
    {
        public Type Type;
        public ViewHideType HideType;
        public Callback_Object Callback;
        public Callback Closed;
    }

    private readonly Queue<Entry> mQueue = new Queue<Entry>();
    private ViewController mCurrent;
    private Callback mCurrentClosed;

    /// <summary>
    /// Queues T; callback runs when it opens, closed when it has closed. needHistory hides the
    /// views under it, as in OpenViewAsync.
    /// </summary>
    public void AddView<T>(ViewHideType hideType = ViewHideType.None, Callback_Object callback = null, Callback closed = null, bool needHistory = false) where T : ViewController
    {
        mQueue.Enqueue(new Entry
        {
            Type = typeof(T),
            HideType = hideType == ViewHideType.None && needHistory ? ViewHideType.HideAll : hideType,
            Callback = callback,
            Closed = closed,
        });
        Next();
    }

    public void Clear()
    {
        mQueue.Clear();
        mCurrent = null;
        mCurrentClosed = null;
    }

    /// <summary>
    /// Opens the next queued view unless one is showing or no scene is up.
    /// </summary>
    public void Next()
    {
        // A view destroyed with its scene compares equal to null, so it does not hold the queue.
        if (mCurrent != null || mQueue.Count == 0 || ViewController.Navigation == null)
        {
            return;
        }
        Entry entry = mQueue.Dequeue();
        mCurrentClosed = entry.Closed;
        mCurrent = ViewController.Navigation.OpenView(entry.Type, entry.HideType, entry.Callback);
        if (mCurrent == null)
        {
            Next();
        }
    }

    public void OnViewClosed(ViewController view)
    {
        if (!ReferenceEquals(view, mCurrent))
        {
            return;
        }
        Callback closed = mCurrentClosed;
        mCurrent = null;
        mCurrentClosed = null;
        if (closed != null)
        {
            closed();
        }
        Next();
    }
}
