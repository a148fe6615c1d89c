/*
 * Moves the object in a straight line from its position at Start to Target's position plus
 * TargetOffset over Time seconds, after StartDelay. The end point is fixed at Start, so later
 * movement of the target is not followed.
 */
using BattleECS;
using UnityEngine;

public class SpineEffectMoveToTarget : MonoBehaviour
{
    public GameObject Target;
    public Vector3 TargetOffset = Vector3.zero;
    /// <summary>
    /// Shadows UnityEngine.Time, so the frame time is read with the full name below.
    /// </summary>
    public float Time = 1f;
    public float StartDelay;
    private Vector3 _start;
    private Vector3 _end;
    private float _ct;

    // Use this for initialization
    private void Start()
    {
        if (Target)
        {
            _start = transform.position;
            _end = Target.transform.position + TargetOffset;
            // A zero duration keeps the object at its start and clears Target, which stops Update
            // before it would divide by zero.
            if (Time == 0)
            {
                transform.position = _start;
                Target = null;
            }
        }
        else
        {
            throw new System.Exception("该特效缺少一个对象");
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Target != null && _ct < Time)
        {
            if (StartDelay > 0)
            {
                StartDelay -= UnityEngine.Time.deltaTime;
                return;
            }

            _ct += UnityEngine.Time.deltaTime;
            if (_ct > Time)
            {
                _ct = Time;
            }

            // Linear interpolation: with Time 1 and 0.5 s elapsed, the object sits halfway. _ct is
            // clamped, so the last frame lands exactly on the end.
            transform.position = (_end - _start) * (_ct / Time) + _start;
        }
    }
}
