using UnityEngine;

/// <summary>
/// Has no behaviour; adding it changes nothing.
/// </summary>
public class SpineEffect_Player : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
