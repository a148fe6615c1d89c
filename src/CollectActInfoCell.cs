using UnityEngine.UI;

/// <summary>
/// One item of the collect event: its name, how many the player holds, how many he and the world
/// handed in, and a button that hands some in (CollectConfirmView).
/// </summary>
public class CollectActInfoCell : TableViewCell
{
    public UIText NameText;
    public UIText HaveText;
    public UIText SelfText;
    public UIText WorldText;
    public Button CollectBtn;

    private CollectItemConfig mConfig;

    protected void Awake()
    {
        CollectBtn.onClick.AddListener(() => ViewController.Navigation.OpenViewAsync<CollectConfirmView>(false, ret => (ret as CollectConfirmView).SetCollectInfo(mConfig)));
    }

    /// <summary>
    /// data is null for an item nothing was handed in of yet.
    /// </summary>
    public void SetCollectCellInfo(CollectItemConfig config, CollectItemData data)
    {
        mConfig = config;
        NameText.text = config.collect_item_name;
        HaveText.text = ItemModel.GetCount(config.collect_item_id).ToString();
        SelfText.text = data == null ? "0" : data.self_num.ToString();
        WorldText.text = data == null ? "0" : data.world_num.ToString();
        CollectBtn.SetActiveEx(ItemModel.GetCount(config.collect_item_id) > 0);
    }
}
