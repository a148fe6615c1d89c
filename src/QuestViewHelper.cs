/// <summary>
/// The quest map the quest view shows on return (-1 or 0: none chosen, the latest map is used).
/// </summary>
public static class QuestViewHelper
{
    public static int last_map_id = -1;

    /// <summary>
    /// Follows the player's newest event: the map that event is on becomes the last map.
    /// </summary>
    public static void UpdateLastMapId(int eventId)
    {
        MapEventConfig config = ConfigModel<MapEventConfig>.Get(eventId);
        if (config != null)
        {
            last_map_id = config.map_id;
        }
    }
}
