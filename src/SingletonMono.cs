/*
 * Lazily creates one component of type T on a new GameObject named after T. If the component is a
 * Singleton, it calls Init on it. Each closed type T keeps its own static instance.
 */
using UnityEngine;

/// <summary>
/// 单例模式
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private T obj;
    private static T instance;
    /// <summary>
    /// Return unique instance of Singleton class;
    /// </summary>
    public static T Instance()
    {
        if (instance == null)
        {
            GameObject GoManager = new GameObject(typeof(T).ToString());
            instance = GoManager.AddComponent<T>();
            Singleton singleton = instance as Singleton;
            if (singleton != null) singleton.Init();
        }
        return instance;
    }

    public void Init()
    {  
    }
}
