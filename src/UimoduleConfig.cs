/// <summary>
/// The background sprite each screen shows behind it (view = the view's name, bg = the sprite
/// path). Loaded first of all, before any download.
/// </summary>
public class UimoduleConfig : ConfigModel<UimoduleConfig>
{
    public int id;
    public string view;
    public string bg;

    /// <summary>
    /// A view without a row keeps the background it has.
    /// </summary>
    public static void SetUIBg(UISpriteRenderer renderer, string viewName)
    {
        foreach (UimoduleConfig row in Datas.Values)
        {
            if (row.view == viewName)
            {
                Loader.SetSpriteAsync(renderer, row.bg, row.bg);
                return;
            }
        }
    }
}
