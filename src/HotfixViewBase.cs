using UnityEngine;

/// <summary>
/// Base of the views written in hot-fix code: HotfixViewBaseAdapter routes each of these messages
/// to the interpreted method of the same name.
/// </summary>
public class HotfixViewBase : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }

    public virtual void OnDestroy()
    {
    }

    public virtual void Update()
    {
    }
}
