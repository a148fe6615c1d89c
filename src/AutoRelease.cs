/*
 * Destroys its GameObject ReleaseTime seconds after each enable; disabling cancels the countdown,
 * and ReEnabled restarts it.
 */
using UnityEngine;

public class AutoRelease : MonoBehaviour
{
    public float ReleaseTime = 1;

    void OnDisable()
    {
        CancelInvoke();
    }

    void OnEnable()
    {
        CancelInvoke();
        Invoke("destroy", ReleaseTime);
    }

    public void ReEnabled()
    {
        OnEnable();
    }

    private void destroy()
    {
        Destroy(gameObject);
    }
}
