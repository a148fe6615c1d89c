using System;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// Plain web downloads (the CDN's version.json), off the main thread; the callback runs on the main
/// thread and counts in Request.Pending until it has run.
/// </summary>
public static class QWebRequest
{
    private static readonly HttpClient client = new HttpClient();

    public static void DownloadText(string url, UnityWebResponseHandler<string> callback, string method)
    {
        IDispatcher dispatcher = Request.Begin();
        Task.Run(() =>
        {
            UnityWebResponse<string> response = new UnityWebResponse<string>();
            try
            {
                using (HttpResponseMessage message = client.Send(new HttpRequestMessage(new HttpMethod(method), url)))
                {
                    response.StatusCode = (long)message.StatusCode;
                    response.Data = message.Content.ReadAsStringAsync().Result;
                }
            }
            catch (Exception e)
            {
                response.StatusCode = -1;
                response.Error = e.Message;
            }
            dispatcher.Enqueue(() =>
            {
                if (callback != null)
                {
                    Request.Run(() => callback(response));
                }
                Request.End();
            });
        });
    }
}
