/// <summary>
/// The project's text widget; a UIText.
/// </summary>
public class VELDEBEXText : UIText
{
}
