/*
 * Table cell that shows a store event's image from its image_url and a translated label, and
 * forwards OnEnter to OnCellClick.
 */
using UnityEngine;

public class StoreActivityIcon : TableViewCell
{
    public UIImage Icon;
    public UIText Date;
    StoreEventConfig _config;
    public void SetConfig(StoreEventConfig config)
    {
        _config = config;
        Icon.spriteInfo = Loader.GetSpriteInfo(_config.image_url);
        Date.text = TextConfig.Tr(10000005) + "1"; ;
    }
    public void OnEnter()
    {
        OnCellClick();
    }
}
