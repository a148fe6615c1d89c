/// <summary>
/// Result of a QWebRequest download: the body, the HTTP status (-1 when nothing came back) and
/// the error text.
/// </summary>
public class UnityWebResponse<T>
{
    public T Data;
    public long StatusCode;
    public string Error;

    public bool IsError { get { return StatusCode != 200; } }
}
