using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its object along a path of steps: each control is an offset reached over its duration,
/// one after the other, starting from where the object stands.
/// </summary>
public class MovePath : MonoBehaviour
{
    [System.Serializable]
    public class MovePathContol
    {
        public Vector3 Control;
        public float Duration;
    }

    public float Duration = 1f;
    public List<MovePathContol> Controls = new List<MovePathContol>();

    private int index;
    private float time;
    private Vector3 from;

    /// <summary>Scales the controls' durations so that together they last Duration.</summary>
    public void UpdateControlDuration()
    {
        float sum = 0;
        foreach (var c in Controls)
        {
            sum += c.Duration;
        }
        foreach (var c in Controls)
        {
            c.Duration = sum > 0 ? c.Duration * Duration / sum : Duration / Controls.Count;
        }
    }

    private void Start()
    {
        from = transform.localPosition;
    }

    private void Update()
    {
        if (index >= Controls.Count)
        {
            return;
        }
        var c = Controls[index];
        time += Time.deltaTime;
        float t = c.Duration > 0 ? Mathf.Min(1, time / c.Duration) : 1;
        transform.localPosition = from + c.Control * t;
        if (t >= 1)
        {
            from += c.Control;
            time = 0;
            index++;
        }
    }
}
