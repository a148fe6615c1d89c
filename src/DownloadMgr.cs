using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;

/// <summary>
/// Downloads one file (a DownloadUnit) to its save path: the bytes are fetched, their size and md5
/// checked against the unit's, then written. An async download works off the main thread and
/// calls the unit's completeFun or errorFun on the main thread.
/// </summary>
public class DownloadMgr
{
    public static readonly DownloadMgr I = new DownloadMgr();

    private static readonly HttpClient client = new HttpClient();

    /// <summary>
    /// False when the file could not be fetched or does not match its size and md5.
    /// </summary>
    public bool DownloadSync(DownloadUnit unit)
    {
        string error = Download(unit);
        if (error != null)
        {
            Utils.LogError("DownloadMgr " + unit.downUrl + " " + error);
        }
        return error == null;
    }

    public void DownloadAsync(DownloadUnit unit)
    {
        IDispatcher dispatcher = Request.Begin();
        Task.Run(() =>
        {
            string error = Download(unit);
            dispatcher.Enqueue(() =>
            {
                if (error == null && unit.completeFun != null)
                {
                    Request.Run(() => unit.completeFun(unit));
                }
                else if (error != null && unit.errorFun != null)
                {
                    Request.Run(() => unit.errorFun(unit, error));
                }
                Request.End();
            });
        });
    }

    /// <summary>
    /// Null when the file is saved, else what went wrong.
    /// </summary>
    private static string Download(DownloadUnit unit)
    {
        byte[] bytes;
        try
        {
            using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, unit.downUrl)))
            {
                if (!response.IsSuccessStatusCode)
                {
                    return "HTTP " + (int)response.StatusCode;
                }
                bytes = response.Content.ReadAsByteArrayAsync().Result;
            }
        }
        catch (Exception e)
        {
            return e.Message;
        }
        if (unit.size > 0 && bytes.Length != unit.size)
        {
            return "size " + bytes.Length + " is not " + unit.size;
        }
        string md5 = Convert.ToHexString(MD5.HashData(bytes));
        if (!string.IsNullOrEmpty(unit.md5) && !md5.Equals(unit.md5, StringComparison.OrdinalIgnoreCase))
        {
            return "md5 " + md5 + " is not " + unit.md5;
        }
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(unit.savePath));
            File.WriteAllBytes(unit.savePath, bytes);
        }
        catch (Exception e)
        {
            return e.Message;
        }
        return null;
    }
}
