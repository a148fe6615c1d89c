/// <summary>
/// A helper card slot of the player; null shows the slot empty.
/// </summary>
public class TeamTrumpIcon : TableViewCell
{
    public UIImage Icon;
    public UIText NameText;

    public void SetPlayerTrump(TrumpModel model)
    {
        Icon.SetActiveEx(model != null);
        NameText.text = model == null ? string.Empty : model.Config.trump_name;
        if (model != null)
        {
            Icon.spriteInfo = model.Config.GetIcon();
        }
    }
}
