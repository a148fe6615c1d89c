/// <summary>
/// Whether a one-time tip was shown yet (saved locally; nothing saved reads as Close).
/// </summary>
public enum TipsStatus
{
    Close = 0,
    Open = 1,
}
