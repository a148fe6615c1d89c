/// <summary>
/// A row of table uimodulecheck. Init runs when the home screen starts; no row field is read
/// anywhere, so there is nothing for it to apply.
/// </summary>
public class UimodulecheckConfig : ConfigModel<UimodulecheckConfig>
{
    public int id;

    public static void Init()
    {
    }
}
