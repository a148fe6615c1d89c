/// <summary>
/// One asset file to download (AssetsDownloadMgr fills it from the CDN's version list).
/// </summary>
public class DownloadUnit
{
    public string name;
    public string downUrl;
    public string savePath;
    public long size;
    public string md5;
    public DonwloadErrorCallBack errorFun;
    public DonwloadCompleteCallBack completeFun;
}
