/// <summary>
/// How fast the story reader shows text and moves on in auto mode (GameOptionView steps it; 1 is the default).
/// </summary>
public enum AVGSpeedType
{
    Slow,
    Normal,
    Fast,
}
