using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Countdown label: shows the time left until EndTime (local unix seconds) as h:mm:ss in the Text
/// on its object, then FinishedText, and raises Over once when the time is reached (checked each frame).
/// </summary>
public class CoolDown : MonoBehaviour
{
    public string FinishedText = string.Empty;
    public UnityEvent Over = new UnityEvent();

    private long mEndTime;
    private bool mOver = true;

    public long EndTime
    {
        get
        {
            return mEndTime;
        }
        set
        {
            mEndTime = value;
            mOver = false;
        }
    }

    void Update()
    {
        if (!mOver)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        long rest = mEndTime - GameTimeTool.LocalTime();
        Text label = GetComponent<Text>();
        if (rest > 0)
        {
            if (label != null)
            {
                label.text = string.Format("{0}:{1:00}:{2:00}", rest / 3600, rest / 60 % 60, rest % 60);
            }
            return;
        }
        if (label != null)
        {
            label.text = FinishedText;
        }
        mOver = true;
        Over.Invoke();
    }
}
