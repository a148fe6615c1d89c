/// <summary>
/// Table cell showing an item's icon and name; the role argument is not read.
/// </summary>
public class RoleBookFoodIcon : TableViewCell
{
	public UIImage Icon;

	public UIText VELDEBEXNameText;

	public void SetConfig (RoleModel role, ItemConfig config)
	{
		Icon.spriteInfo = config.GetIcon ();
		VELDEBEXNameText.text = config.item_name;
	}
}
