/// <summary>
/// Fills the ElementTrumps slots from the player's HelperTrumps on each RefreshUI, one slot per
/// model, so there must be at least as many slots as models. Clicking a slot records its choice
/// source and slot index plus one before opening the trump list.
/// </summary>
public class PlayerTrumpPage : ViewController
{
    public TeamTrumpIcon[] ElementTrumps;

    TrumpModel[] _models;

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
        _models = PlayerModel.I.HelperTrumps;
        for (int i = 0; i < _models.Length; i++)
        {
            ElementTrumps[i].SetPlayerTrump(_models[i]);
        }
    }

    public void OnClickTeamTrumpIcon(object o)
    {
        var icon = o as TeamTrumpIcon;
        TrumpModel.TrumpFor = TrumpChooseFrom.PlayerElementTrump;
        PlayerModel.I.SetTrumpElement(icon.Index + 1);
        Navigation.OpenViewAsync<TrumpListView>(true);
    }

    public void SetMainElementTrump()
    {
        TrumpModel.TrumpFor = TrumpChooseFrom.PlayerMainElementTrump;
        Navigation.OpenViewAsync<TrumpListView>(true, null);
    }
}
