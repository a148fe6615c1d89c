/*
 * Stores this object's Camera in a static field on Awake; the last instance to awaken wins.
 */
using UnityEngine;

public class CloseUpCamera : MonoBehaviour
{
    public static Camera Camera;


	void Awake()
	{
		Camera = GetComponent<Camera>();
	}
}
