/// <summary>
/// The project's image widget; a UIImage.
/// </summary>
public class VELDEBEXImage : UIImage
{
}
