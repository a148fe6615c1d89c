/// <summary>
/// One posted request, as Request.Post returns it; the caller may set ignoreError and onFinished
/// before the reply arrives (replies are handled on a later frame).
/// </summary>
public class RequestEvent
{
    /// <summary>
    /// No alert on a transport error or an error reply.
    /// </summary>
    public bool ignoreError;

    /// <summary>
    /// Runs after the callback, with the same reply (success only).
    /// </summary>
    public Callback_JsonData onFinished;

    internal string api;
    internal string url;
    internal PostData data;
    internal Callback_JsonData callback;
    internal bool ignoreMessage;
    internal IDispatcher dispatcher;
}
