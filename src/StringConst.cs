/// <summary>
/// Titles of the book (collection) views, shown in the common bar.
/// </summary>
public static class StringConst
{
    public const string TITLE_BOOK_ROLE = "角色图鉴";
    public const string TITLE_BOOK_PROP = "道具图鉴";
    public const string TITLE_BOOK_GIFT = "礼物图鉴";
    public const string TITLE_BOOK_MEMORY = "回忆图鉴";
    public const string TITLE_BOOK_MONSTER = "怪物图鉴";
    public const string TITLE_BOOK_EXPLORESTORY = "探索剧情";
}
