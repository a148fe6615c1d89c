/// <summary>
/// A cell of a book (gallery) list that can be selected and can carry a "new" tag.
/// </summary>
public abstract class SubBookItem : TableViewCell
{
    public abstract void SetSelected(bool selected);

    public abstract void SetNewTag(bool isNew);
}
