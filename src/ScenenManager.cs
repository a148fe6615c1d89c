/*
 * A MonoBehaviour base class for scene managers. Awake calls the overridable Init, and CheckViews
 * tells each view in m_Views whose GameObject is active to refresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenenManager : MonoBehaviour
{
    public List<string> m_ListViewNames = new List<string>();
    private Dictionary<string, ViewController> m_Views = new Dictionary<string, ViewController>();

    public virtual string m_DefaultViewName
    {
        get { return string.Empty; }
    }

    public virtual void Awake()
    {
        Init();
    }

    public virtual void Start()
    {
    }

    public virtual void Init()
    {
    }

    /// <summary>
    /// 对所有活跃的UI 调用RefreshUI以更新数据。
    /// </summary>
    public virtual void CheckViews()
    {
        foreach (var view in m_Views.Values)
        {
            // activeSelf checks only the view's own flag, so a view under an inactive parent is
            // still refreshed.
            if (view.gameObject.activeSelf)
            {
                view.RefreshUI();
            }
        }
    }
}
