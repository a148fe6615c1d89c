using UnityEngine;

/// <summary>
/// Closes the mystery shop when its shutdown time passes: runs each frame between Init and Stop.
/// </summary>
public class MysteryShopTime : MonoBehaviour
{
    private static MysteryShopTime instance;

    public static MysteryShopTime Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("MysteryShopTime");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MysteryShopTime>();
                instance.enabled = false;
            }
            return instance;
        }
    }

    public void Init()
    {
        enabled = true;
    }

    public void Stop()
    {
        enabled = false;
    }

    private void Update()
    {
        MysteryShopData shop = ModelMgr.GetInstance().GetModel<MysteryShopData>();
        if (GameTimeTool.ServerTime() >= shop.ShutdownTime)
        {
            shop.Disable();
        }
    }
}
