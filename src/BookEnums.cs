/// <summary>
/// Kinds of map events (map_event.event_type) that the explore book lists.
/// </summary>
public enum MapEventType
{
    Monster = 1,
    Events = 2,
    LootChest = 3,
}

/// <summary>
/// The explore book's story tabs by event_type: daily life (家常) on the first tab, dating (援交)
/// and part-time work (打工) on the second.
/// </summary>
public enum BookMapEventType
{
    援交 = 1,
    家常 = 2,
    打工 = 3,
}

/// <summary>
/// The book tab an item is listed on (item.tag_in_book).
/// </summary>
public enum ItemTagInBook
{
    道具 = 1,
    装备 = 2,
    礼物 = 3,
    菜肴 = 4,
}

/// <summary>
/// A recommendation search (no id or name given).
/// </summary>
public static class FriendSearchType
{
    public const SearchType BySquare = SearchType.None;
}

/// <summary>
/// A cost slot that asks for nothing (no CRUnit.Type has this value).
/// </summary>
public static class CostType
{
    public const CRUnit.Type None = (CRUnit.Type)(-1);
}
