/// <summary>
/// Sends an event to the open views: calls their "__" + name method (see Request.SendMessage).
/// </summary>
public static class Notification
{
    public enum SendType
    {
        Always,
        OnlyActived,
    }

    public static void SendEvent(SendType type, string name, object arg = null)
    {
        Request.Broadcast("__" + name, arg, type == SendType.OnlyActived);
    }

    public static void Send(SendType type, string name, object arg)
    {
        SendEvent(type, name, arg);
    }
}
