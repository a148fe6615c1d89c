using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work handed over by other threads (network replies) on the main thread, in Update. Request
/// makes one on first use and keeps it across scenes. The queue is static, so work queued for a
/// dispatcher that was destroyed runs on the next one.
/// </summary>
public class MainThreadDispatcher : MonoBehaviour, IDispatcher
{
    private static readonly Queue<Action> actions = new Queue<Action>();

    public void Enqueue(Action action)
    {
        lock (actions)
        {
            actions.Enqueue(action);
        }
    }

    void Update()
    {
        for (; ; )
        {
            Action action;
            lock (actions)
            {
                if (actions.Count == 0)
                {
                    return;
                }
                action = actions.Dequeue();
            }
            action();
        }
    }
}
