/// <summary>
/// The distribution channel the sign-in SDK reports (GetChannelID, the "channel" of its
/// callbacks); 0 is a build without a channel.
/// </summary>
public enum ChannelType
{
    Unknown = 0,
    G2144 = 1,
    Bilibili,
    Vivo,
    Oppo,
    HuaWei,
    Gionee,
    Lenovo,
    Coolpad,
    Flyme,
    NineGame,
    YSDK,
    Dev360,
    Baidu,
    DevMi,
}

/// <summary>
/// The "status" of a sign-in SDK callback: 0 begin, 1 success, 2 fail, 3 cancel.
/// </summary>
public enum RespState
{
    Begin = 0,
    Success = 1,
    Fail = 2,
    Cancel = 3,
}

/// <summary>
/// Where the SDK's floating button shows; LanraLor.ShowToolBar hands it to the plugin as an int.
/// Nothing in the game shows the button, so no place is named.
/// </summary>
public enum ToolbarPlace
{
}
