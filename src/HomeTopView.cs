/// <summary>
/// Runs the home top bar, which shows the player's name, energy, level, gold, soul and total faith,
/// and drives an energy countdown tip. RefreshUI pushes every value through __CommonResChange and
/// then sets the countdown: when energy is below maximum, the CoolDown in EnergyTip ends after the
/// missing points recover; otherwise its finished text is shown. It runs on Start, on OnEnable and
/// whenever the energy button is pressed. OnPowerDown shows the tip and OnPowerUp hides it. The
/// plus and settings buttons open the energy, recharge and options views.
/// </summary>
public class HomeTopView : ViewController
{
	public UIText PlayerName;

	public VELDEBEXButton EnergyPlus;

	public UIText Gold;

	public UIText Hun;

	public UIText XinYang;
	public VELDEBEXButton CountPlus;

	public VELDEBEXButton Settings;

	public VELDEBEXSlider EnergySlider;

	public VELDEBEXSlider LevelSlider;

	public UnityEngine.GameObject EnergyTip;

	/// <summary>
	/// Energy label as current over maximum, for example "50/100".
	/// </summary>
	private string EnergyFormat = "{0}/{1}";

    #region 回调函数集合

    public override void RefreshUI()
	{
        base.RefreshUI();
        __CommonResChange();
        // The true argument also finds the CoolDown on an inactive tip.
        CoolDown cd = EnergyTip.GetComponentInChildren<CoolDown>(true);
        if (PlayerModel.I.ap < PlayerModel.I.ap_max)
        {
            cd.enabled = true;
            // Points still missing before energy is full.
            int lenght = PlayerModel.I.ap_max - PlayerModel.I.ap;
            // Each missing point adds ap_recovery times 60. For example, ap 95 of 100 with
            // ap_recovery 6 gives 5 * 6 * 60 = 1800.
            int time = lenght * ConfigModel<GameConfigConfig>.User.ap_recovery * 60;
            // The countdown ends that amount after ap_updatetime, shifted by ServerTimeOffset.
            cd.EndTime = PlayerModel.I.ap_updatetime + time - GameTimeTool.ServerTimeOffset;
        }
        else
        {
            cd.enabled = false;
            EnergyTip.GetComponentInChildren<VELDEBEXText>(true).text = cd.FinishedText;
        }
	}

	void Start()
	{
        RefreshUI();
	}

    public void OnClickPlayerInfo()
    {
        // Replaces the current view with your own info view instead of stacking it.
        Navigation.SwitchView<FriendInfoView>((ret) => {
            (ret as FriendInfoView).SetModel(FriendInfoModel.GetSelfModel());
        });
    }
    public void OnPowerDown()
	{
        RefreshUI();
        EnergyTip.SetActiveEx(true);
	}
	
	public void OnPowerUp()
	{
        EnergyTip.SetActiveEx(false);
	}
	public void OnClickEnergyPlus()
    {
		Navigation.OpenViewAsync<EnergyTipView> ();
    }
	public void OnClickXinYangPlus()
	{
		AlertHelper.OpenRechargeStoreView ();
	}
	public void OnClickSettings()
	{
        Navigation.OpenViewAsync<GameOptionView> ();
	}
	

    public void CallBack(object o) {
        Utils.Log(o);
    }

    void OnDestory(){

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RefreshUI();
    }

    void __nicknamechange()
    {
        PlayerName.text = PlayerModel.I.nickname;
    }

    void __apchange()
    {
        int ap = PlayerModel.I.ap;
        int ap_max = PlayerModel.I.ap_max;
        EnergySlider.SetProgressText(string.Format(EnergyFormat, ap, ap_max));
        // Multiplying by 1.0f forces float division, so 50 of 100 fills 0.5 rather than 0.
        EnergySlider.SetFillAmount(ap * 1.0f / ap_max);
    }

    public void __levelchange()
    {
        int level = PlayerModel.I.level;
        int exp = PlayerModel.I.exp;
        float exp_next = PlayerModel.I.exp_next;

        LevelSlider.SetProgressText(level.ToString());
        // exp_next is a float, so this is float division. For example, 30 / 120 fills 0.25.
        LevelSlider.SetFillAmount(exp / exp_next);
    }

    public void __goldchange()
    {
        Gold.text = PlayerModel.I.gold.ToString();
    }

    void __soulchange()
    {
        Hun.text = PlayerModel.I.soul.ToString();
    }

    void __faithchange()
    {
        // Shows paid and free faith as one sum, so both change handlers write the same value.
        XinYang.text = (PlayerModel.I.faith + PlayerModel.I.faith_free).ToString();
    }
    void __freefaithchange()
    {
        XinYang.text = (PlayerModel.I.faith + PlayerModel.I.faith_free).ToString();
    }
    /// <summary>
    /// Sets every displayed resource in one pass, as used by RefreshUI.
    /// </summary>
    void __CommonResChange()
    {
        __nicknamechange();
        __apchange();
        __levelchange();
        __goldchange();
        __soulchange();
        __faithchange();
    }
    #endregion

    private void HideMainUI(object o){

    }
}
