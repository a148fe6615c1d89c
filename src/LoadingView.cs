/*
 * Provides a global loading overlay driven by the static Open and Close. Open lazily creates one
 * shared instance under the Navigation transform and activates it. Each enable hides the visual
 * root and reveals it after elapsedTime seconds, so a load that closes within that delay never
 * shows it. Close cancels the pending reveal and deactivates the instance.
 */
using UnityEngine;

public class LoadingView : MonoBehaviour 
{
    static bool isOpen = false;
    public GameObject Effect;
    public GameObject Root;
    public static GameObject LoadingEffect;
    public float elapsedTime = 0.2f;

    public static void Open()
    {
        isOpen = true;
        InitLoading();
    }
    static bool InitLoading()
    {
        if (LoadingEffect == null)
        {
            if (ViewController.Navigation == null || ViewController.Navigation.transform == null)
            {
                // Without Navigation or its transform the overlay cannot be created, so Open shows
                // nothing.
                return false;
            }
            LoadingEffect = Loader.GetViewPrefab("Prefabs/Common/LoadingView", ViewController.Navigation.transform);
        }
        LoadingEffect.SetActiveEx(true);
        return true;
    }
    public static void Close()
    {
        isOpen = false;
        if (LoadingEffect != null)
        {
            // Cancelling first stops a Show scheduled by OnEnable from running after the close.
            LoadingEffect.GetComponent<LoadingView>().Hide();
            LoadingEffect.SetActiveEx(false);
        }
    }

    void OnEnable()
    {
        Root.SetActiveEx(false);
        Invoke("Show", elapsedTime);
    }

    public void Show()
    {
        Root.SetActiveEx(true);
    }

    public void Hide()
    {
        CancelInvoke();
    }

    void FixedUpdate()
    {
        // Spins the effect 2 degrees around z on every fixed step.
        Effect.transform.localEulerAngles += new Vector3(0, 0, 2);
    }
}
