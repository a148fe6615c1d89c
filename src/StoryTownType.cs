/// <summary>
/// StoryTownConfig.type: the town's (BaiYe) stories and the main story.
/// </summary>
public enum StoryTownType
{
    BaiYe = 1,
    Main = 2,
}
