using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// An item and where it comes from (CommonInfoViewHelper.OpenPropSourceView): its icon, name,
/// count held and text, and one button per source (Source0, Source1...), usable once the player
/// has opened the place; a click goes there.
/// </summary>
public class MaterialView : ViewController
{
    public UIImage Icon;
    public UIText Name;
    public UIText Count;
    public UIText DesText;
    public Button SourceTemplate;

    private ItemConfig _config;
    private readonly List<Button> mSources = new List<Button>();

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.DialogView; }
    }

    public void SetMaterial(ItemConfig config)
    {
        _config = config;
        RefreshUI();
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        if (_config == null)
        {
            return;
        }
        Icon.spriteInfo = _config.GetIcon();
        Name.text = _config.item_name;
        Count.text = ItemModel.GetCount(_config.item_id).ToString();
        DesText.text = _config.description;
        SourceList sources = _config.Source;
        int count = sources == null ? 0 : sources.Count;
        TemplateButtons.Show(SourceTemplate, mSources, "Source", count, OnSourceClick,
            i => sources[i].sourceType + " " + (sources[i].values.Count > 0 ? sources[i].values[0].ToString() : string.Empty));
        for (int i = 0; i < count; i++)
        {
            mSources[i].interactable = sources[i].CanJump();
        }
    }

    private void OnSourceClick(int index)
    {
        if (index < _config.Source.Count && _config.Source[index].CanJump())
        {
            OnCloseClick();
            _config.Source[index].Jump();
        }
    }
}
