/*
 * Changes a camera's orthographicSize from StartSize to EndSize over Duration, after Delay and
 * eased by Ease, then disables itself.
 */
using UnityEngine;

public class CameraFarNear : MonoBehaviour
{
	public float StartSize = 375;
    public float EndSize = 375;
	public float Duration = 1;
	public float Delay;
	public AnimationCurve Ease = AnimationCurve.Linear(0,0,1,1);

    private float _time;
	private Camera _camera;


	void Start()
	{
		_camera = GetComponent<Camera>();
        // Falls back to the battle camera when there is no Camera on this GameObject.
        if (_camera == null)
        {
            _camera = BattleECS.ECS.Screen.BattleCamera;
        }
	}
	
	void Update ()
	{
		_time += Time.deltaTime;

        if (_time < Delay)
            return;
		
		if (_time > Delay + Duration)
        {
			_time = Delay + Duration;
			enabled = false;
        }
        // Example: with Delay 0.5 and Duration 1, at 1.0 s pre is 0.5 before easing.
        float pre = (_time - Delay) / Duration;

        pre = Ease.Evaluate(pre);

        _camera.orthographicSize = (EndSize - StartSize) * pre + StartSize;
    }
}
