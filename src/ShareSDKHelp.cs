/// <summary>
/// Shares a screen shot with a text through the share service. No share service is part of this
/// build: the stand-in takes every share as done and reports it (User/Share, the share's kind as
/// platform, since ShareData names none).
/// </summary>
public class ShareSDKHelp
{
    public static readonly ShareSDKHelp I = new ShareSDKHelp();

    public void ShareByCaptureScreen(ShareData data)
    {
        Utils.Log("share: " + data.title + " " + data.text);
        PlayerRequest.Share(data.type.ToString());
    }
}
