/// <summary>
/// One story of a story group: its name, shown.
/// </summary>
public class SubStoryIcon : TableViewCell
{
    public UIText NameText;

    public void SetModel(StoryModel model)
    {
        gameObject.SetActiveEx(true);
        NameText.text = model.Config.name;
    }
}
