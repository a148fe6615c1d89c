using UnityEngine;

/// <summary>
/// A MonoBehaviour that exists once: Instance finds it or makes it on a new object kept across
/// scenes; Initialization runs once, when it wakes.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T mInstance;

    public static bool IsAlive
    {
        get { return mInstance != null; }
    }

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                go.AddComponent<T>();
            }
            return mInstance;
        }
    }

    protected virtual void Awake()
    {
        if (mInstance == null)
        {
            mInstance = (T)this;
            Initialization();
        }
    }

    protected virtual void Initialization()
    {
    }

    protected virtual void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }
}
