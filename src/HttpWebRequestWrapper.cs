using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using LitJson;

/// <summary>
/// A form POST through HttpWebRequest to a web API outside the game server (the 2144 PC SDK):
/// Post(url, form).OnSuccess(...).OnError(...).Execute(async). The handlers run on the main thread.
/// </summary>
public class HttpWebRequestWrapper
{
    private readonly string mUrl;
    private readonly Dictionary<string, string> mForm;
    private Action<HttpWebResult> mOnSuccess;
    private Action<HttpWebResult> mOnError;

    private HttpWebRequestWrapper(string url, Dictionary<string, string> form)
    {
        mUrl = url;
        mForm = form;
    }

    public static HttpWebRequestWrapper Post(string url, Dictionary<string, string> form)
    {
        return new HttpWebRequestWrapper(url, form);
    }

    public HttpWebRequestWrapper OnSuccess(Action<HttpWebResult> callback)
    {
        mOnSuccess = callback;
        return this;
    }

    public HttpWebRequestWrapper OnError(Action<HttpWebResult> callback)
    {
        mOnError = callback;
        return this;
    }

    /// <summary>
    /// With async the call runs off the main thread; without, it blocks until the reply.
    /// </summary>
    public void Execute(bool async)
    {
        if (!async)
        {
            Finish(Send());
            return;
        }
        IDispatcher dispatcher = Request.Begin();
        Task.Run(() =>
        {
            HttpWebResult result = Send();
            dispatcher.Enqueue(() =>
            {
                Request.Run(() => Finish(result));
                Request.End();
            });
        });
    }

    private void Finish(HttpWebResult result)
    {
        Action<HttpWebResult> callback = result.IsError ? mOnError : mOnSuccess;
        if (callback != null)
        {
            callback(result);
        }
    }

    private HttpWebResult Send()
    {
        HttpWebResult result = new HttpWebResult();
        try
        {
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in mForm)
            {
                body.Append(body.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? ""));
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToString());
#pragma warning disable SYSLIB0014
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(mUrl);
#pragma warning restore SYSLIB0014
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = 10000;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                result.StatusCode = (int)response.StatusCode;
                result.Text = reader.ReadToEnd();
            }
        }
        catch (Exception e)
        {
            result.StatusCode = e is WebException w && w.Response is HttpWebResponse r ? (int)r.StatusCode : -1;
            result.Error = e.Message;
        }
        return result;
    }
}

/// <summary>
/// The reply of an HttpWebRequestWrapper call: the status, the body, and the transport error.
/// </summary>
public class HttpWebResult
{
    public int StatusCode;
    public string Text;
    public string Error;

    public bool IsError
    {
        get { return StatusCode != 200; }
    }

    /// <summary>
    /// The SDK's reply as T; false (and a toast) when it is not a success.
    /// </summary>
    public bool Verify<T>(out SDKResp<T> resp)
    {
        resp = null;
        try
        {
            resp = JsonMapper.ToObject<SDKResp<T>>(Text);
        }
        catch (Exception e)
        {
            Error = e.Message;
        }
        if (resp == null || !resp.IsSuccess)
        {
            if (resp != null)
            {
                Error = resp.message;
            }
            ShowToast();
            return false;
        }
        return true;
    }

    public bool VerifyPayResp(out SDKResp<SDKPayResp> resp)
    {
        return Verify(out resp);
    }

    /// <summary>
    /// Shows what went wrong as a floating text.
    /// </summary>
    public void ShowToast()
    {
        TextChangedView.AddChangedAndShow(string.IsNullOrEmpty(Error) ? "HTTP " + StatusCode : Error);
    }
}
