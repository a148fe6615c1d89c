/*
 * Start decides the debug mode from the server name: a name starting with "test_" switches to
 * debug archive mode and spawns the in-game debug console under this object, and any other name
 * switches to release mode.
 */
using UnityEngine;

/// <summary>
/// 打完安装包测试用，如果服务器类型test_开头则显示debug日志，否则则不显示
/// </summary>
public class DebugLogHelp : MonoBehaviour
{

    public void Awake()
    {
    }

    private void InitDebugLogPrefab()
    {
        Utils.Archive = Utils.ArchiveType.Debug;
        GameObject debugLogPrefabTemp = Resources.Load<GameObject>("UI/Start/IngameDebugConsole");
        GameObject.Instantiate(debugLogPrefabTemp, this.transform);
    }

    public void Start()
    {
        if (!Request.Server.StartsWith("test_"))
        {
            Utils.Archive = Utils.ArchiveType.Release;
            return;
        }
        InitDebugLogPrefab();
    }
}
