/*
 * A page view holding an array of memory icons that sits in the page queue with no helper bar and
 * refreshes only through the base controller.
 */
using UnityEngine;

public class MemoryPage : ViewController
{
    public MemoryIcon[] Memories;


    public override ViewQueue MyViewQueue
    {
        get
        {
            return ViewQueue.ViewPage;
        }
    }

    public override AidViewType MyAidType
    {
        get
        {
            return AidViewType.None;
        }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
    }
}
