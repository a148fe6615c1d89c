using UnityEngine.UI;

/// <summary>
/// The update screen: it starts the version and asset checks (AssetUpdateHelper) and shows their
/// state, and while files download, the share done and the size to fetch.
/// </summary>
public class UpdateView : ViewController
{
    public Text StateText;
    public Text ProgressText;
    public Slider ProgressBar;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.MasterView; }
    }

    private void Start()
    {
        AlertHelper.ExecuteAssetUpdateLogic();
    }

    private void Update()
    {
        RefreshUI();
    }

    public override void RefreshUI()
    {
        StateText.text = AssetUpdateHelper.State.GetDescription();
        bool downloading = AssetUpdateHelper.State == AssetUpdateState.DownloadFiles;
        ProgressText.gameObject.SetActive(downloading);
        ProgressBar.gameObject.SetActive(downloading);
        if (downloading)
        {
            ProgressBar.value = AssetUpdateHelper.Progress;
            ProgressText.text = string.Format("{0}% / {1:F2} MB", (int)(AssetUpdateHelper.Progress * 100), AssetUpdateHelper.Data.NeedUpdateFileSizes);
        }
    }
}
