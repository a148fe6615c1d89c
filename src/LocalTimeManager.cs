using UnityEngine;

/// <summary>
/// Frame and per-second ticks for code that is not a MonoBehaviour. Delta updates get the
/// unscaled frame time (they run while the game is paused); per-second updates get the server
/// time. The ticking object is made on first use and kept across scenes.
/// </summary>
public class LocalTimeManager : MonoBehaviour
{
    private static LocalTimeManager mTicker;
    private static DeltaTimeUpdate mDeltaUpdates;
    private static SecondUpdate mSecondUpdates;

    private float mSecondElapsed;

    public static void AddDeltaUpdate(DeltaTimeUpdate update)
    {
        EnsureTicker();
        mDeltaUpdates += update;
    }

    public static void RemoveDeltaUpdate(DeltaTimeUpdate update)
    {
        mDeltaUpdates -= update;
    }

    public static void AddUpdatePersecond(SecondUpdate update)
    {
        EnsureTicker();
        mSecondUpdates += update;
    }

    private static void EnsureTicker()
    {
        if (mTicker == null)
        {
            GameObject go = new GameObject("LocalTimeManager");
            DontDestroyOnLoad(go);
            mTicker = go.AddComponent<LocalTimeManager>();
        }
    }

    private void Update()
    {
        float delta = Time.unscaledDeltaTime;
        if (mDeltaUpdates != null)
        {
            mDeltaUpdates(delta);
        }
        mSecondElapsed += delta;
        while (mSecondElapsed >= 1f)
        {
            mSecondElapsed -= 1f;
            if (mSecondUpdates != null)
            {
                mSecondUpdates(GameTimeTool.ServerTime());
            }
        }
    }
}
