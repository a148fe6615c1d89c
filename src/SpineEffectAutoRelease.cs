using UnityEngine;

/// <summary>
/// Destroys its object once more than ReleaseTime seconds have built up in Duration.
/// </summary>
public class SpineEffectAutoRelease : MonoBehaviour
{
    public float Duration;
    public float ReleaseTime = 5f;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        Duration += Time.deltaTime;
        // Strictly greater, so with the default 5 the object lives a little past 5 seconds.
        if (Duration > ReleaseTime)
        {
            Object.Destroy(gameObject);
        }
    }
}
