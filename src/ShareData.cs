/// <summary>
/// Plain data holder for one share request: its text, images and link.
/// </summary>
public class ShareData
{
    public ShareShowType type;
    public string title;
    public string text;
    public string localImagePath;
    public string urlImagePath;
    public string shareUrl;
}
