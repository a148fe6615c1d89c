/*
 * Shows the player's helper role on each RefreshUI: its Live2D model with touch turned off, its
 * name, evolution text, love bar, description and origin text.
 */
using AVG;

public class PlayerHelperPage : ViewController
{
    public Live2DRole HelperLive2D;
    public UIText HelperName;
    public UIText HelperEvo;
    public UIText HelperLove;
    public MaskSlider NextLevelPro;
    public UIText Introduction;
    public UIText ComeFrom;

    public override ViewQueue MyViewQueue
    {
        get { return ViewQueue.ViewPage; }
    }

    public override AidViewType MyAidType
    {
        get { return AidViewType.None; }
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        UpdateHelper();
    }

    void UpdateHelper()
    {
        var model = RoleModel.Get(PlayerModel.I.helper_id);
        model.UpdateLive2D(HelperLive2D);
        HelperLive2D.SetTouchEnabled(false);
        HelperName.text = model.GetNickName();
        HelperEvo.text = model.GetEvoText();
        HelperLove.text = model.love + "/" + model.max_love;
        // Multiplying by 1f forces float division, so love 30 of 100 fills 0.3 rather than 0.
        NextLevelPro.SetFillAmount(model.love * 1f / model.max_love);
        Introduction.text = model.Config.description;
        // A come_from of 10001 picks the first origin string; any other value gets the second.
        ComeFrom.text = model.Config.come_from == 10001 ? "#$2cd1a4$#" : "#$353169$#";
    }

    public void ChangeHelper()
    {
    }
}
