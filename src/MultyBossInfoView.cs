/*
 * Fills a dialog with a multi-boss model's name, info, title icon, element, level, and HP. The
 * level text comes from the MapEventConfig for the model's eventId.
 */
#pragma warning disable 108,114,472

using UnityEngine;
using UnityEngine.UI;

public class MultyBossInfoView : ViewController
{
    public VELDEBEXText BossName;
    public VELDEBEXText BossInfo;
    public UIImage BossTitle;
    public UIImage Element;
    public DBText Level;
    public VELDEBEXText Hp;
    public RectTransform HpBarRect;

    public override ViewQueue MyViewQueue { get { return ViewQueue.DialogView; } }

    public override AidViewType MyAidType { get { return AidViewType.None; } }

    public void SetModel(MultyBossModel model)
    {
        BossName.text = model.BossName;
        BossInfo.text = model.BossInfo;
        model.SetTitleIcon(BossTitle);
        GameImageTool.SetElementIconAsync(Element, model.BossElement);
        var mapEvent = ConfigModel<MapEventConfig>.Get(model.eventId);
        Level.SetValues(mapEvent.event_name,mapEvent.enemy_level);

        Hp.text = model.leftBlood + "/" + model.maxBlood;
        // anchorMax.x is the fraction of HP left: 600 of 2400 gives 0.25. The float casts keep
        // integer division from giving 0.
        HpBarRect.anchorMax = new Vector2((float)model.leftBlood / (float)model.maxBlood, 1f);
    }
}
