/*
 * Sends one HTTP request asynchronously per HttpRequest instance and reports the outcome as an
 * HttpResponse<byte[]>. SendWebRequest configures an HttpWebRequest and, when PostForm has
 * entries, writes the form body first. It then starts the response and registers a thread-pool
 * wait that aborts the request after Timeout milliseconds. The response body is read into bytes
 * and parsed as JSON. Success, timeout and error paths all set allDone, mark IsDone and go through
 * InvokeCallback, whose interlocked flag lets the callback run at most once per instance.
 */
using System;
using System.Net;
using System.Net.Cache;
using System.Threading;
using LitJson;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;

public class HttpAPI
{

    /// <summary>
    /// Although this is a struct, Request and Response are references, so every copy passed through
    /// async state writes to the same HttpResponse that the callback receives.
    /// </summary>
    public struct StateObject
    {
        public HttpWebRequest Request { get; private set; }
        public HttpResponse<byte[]> Response{ get; private set; }
        public PostData PostForm{ get;private set;}
        public Action<HttpResponse<byte[]>> ResponseAction{ get; private set; }

        public StateObject(HttpWebRequest request, PostData dict, Action<HttpResponse<byte[]>> responseAction, HttpResponse<byte[]>response)
        {
            Request = request;
            Response = response;
            PostForm = dict;
            ResponseAction = responseAction;
        }
    }

    public class HttpRequest
    {
        /// <summary>
        /// Applied process-wide through ServicePointManager in CheckHttps.
        /// </summary>
        protected const int ConnectionLimit = 1024;

        public int Timeout { get; private set; }
        /// <summary>
        /// Write-only; a null value falls back to form URL encoding in PrepareRequest.
        /// </summary>
        public string ContentType { set { contentType = value; } }
        public string Url { get; private set; }
        public string Method { get; private set; }
        public StateObject State { get; private set; }
        public PostData PostForm { get; private set; }
        public bool IsDone
        { get; private set; }

        protected string contentType;
        protected Action<HttpResponse<byte[]>> callback;
        public HttpRequest(string url, string method, int timeout, PostData keyValuePairs, Action<HttpResponse<byte[]>> callback)
        {
            this.Url = url;
            this.Timeout = timeout;
            this.PostForm = keyValuePairs;
            // Stored uppercased, so "post" becomes "POST".
            this.Method = method.ToUpper();
            this.callback = callback;
        }

        private void PrepareRequest(out HttpWebRequest request, out StateObject state)
        {
            request = GetWebRequest(Url);
            request.Proxy = WebRequest.GetSystemWebProxy();
            CheckHttps(Url, request);

            // This fixed 4000 ms timeout is separate from the Timeout property, which drives the
            // thread-pool wait in SendWebRequest.
            request.Timeout = 4000;
            request.ContentType = contentType ?? "application/x-www-form-urlencoded";
            request.Method = Method;
            request.KeepAlive = false;
            request.UseDefaultCredentials = true;
            request.ServicePoint.Expect100Continue = false;
            request.ServicePoint.ConnectionLimit = 500;
            request.AllowAutoRedirect = true;
            request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
            // The new response starts with StatusCode 200 and is also kept in State for callers.
            state = new StateObject(request, PostForm, callback, new HttpResponse<byte[]>());
            State = state;
        }

        protected virtual HttpWebRequest GetWebRequest(string uri)
        {
            return (System.Net.WebRequest.Create(uri) as HttpWebRequest);
        }

        private void CheckHttps(string url, HttpWebRequest request)
        {
            // These ServicePointManager settings are static and apply to all later requests in the
            // process, not only this one.
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                ServicePointManager.CheckCertificateRevocationList = true;
                ServicePointManager.DefaultConnectionLimit = ConnectionLimit;
                ServicePointManager.Expect100Continue = false;
                request.ProtocolVersion = HttpVersion.Version11;
                request.KeepAlive = false;
            }
        }

        private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts the server certificate only when validation reported no policy errors.
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Signalled on completion, timeout or error; SendWebRequest and onRequestStreamCallback
        /// block on it after starting the response.
        /// </summary>
        protected ManualResetEvent allDone = new ManualResetEvent(false);

        private int callbackInvoked;

        private void InvokeCallback(StateObject state)
        {
            // Exchange returns the previous value, so only the first caller sees 0. For example,
            // if the timeout fires and the aborted request then fails, the second call finds 1 and
            // skips the callback.
            if (Interlocked.Exchange(ref callbackInvoked, 1) == 0 && state.ResponseAction != null)
            {
                state.ResponseAction(state.Response);
            }
        }

        //该方法用于发起Web请求
        public void SendWebRequest()
        {
            HttpWebRequest request;
            StateObject state;
            PrepareRequest(out request, out state);
            try
            {
                // A form with entries goes through the request stream first; otherwise the
                // response is requested directly.
                if (state.PostForm != null && state.PostForm.Count > 0)
                {
                    request.BeginGetRequestStream(new AsyncCallback(onRequestStreamCallback), state);
                }
                else
                {
                    IAsyncResult result = (IAsyncResult)request.BeginGetResponse(new AsyncCallback(onResponseCallback), state);
                    if (result != null)
                    {//此异步操作添加超时侦听
                        // Runs TimeoutCallback once, with timedOut true if the response handle is
                        // not signalled within Timeout ms.
                        ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, TimeoutCallback, state, Timeout, true);
                        allDone.WaitOne();
                    }
                }
            }
            catch (Exception e)
            {
                // Synchronous failures are reported with StatusCode -1.
                RaiseErrorResponse(e, state, -1);
            }
        }

        //超时回调
        private void TimeoutCallback(object state, bool timedOut)
        {
            // timedOut is false when the response finished first, and in that case the response
            // path reports the result instead.
            if (timedOut)
            {
                HttpAPI.StateObject _state = (HttpAPI.StateObject)state;
                if (_state.Request != null)
                {
                    _state.Request.Abort();
                }
                // The error text is a fixed string.
                _state.Response.StatusCode = -1;
                _state.Response.Error = "#$256e9221$#";
                allDone.Set();
                IsDone = true;
                InvokeCallback(_state);
            }
        }

        private void onRequestStreamCallback(IAsyncResult asynchronousResult)
        {
            StateObject t_state = (StateObject)asynchronousResult.AsyncState;
            PostData datas = t_state.PostForm;
            HttpWebRequest req = t_state.Request;
            try
            {
                using (StreamWriter stream = new StreamWriter(req.EndGetRequestStream(asynchronousResult)))
                {
                    // Writes the form as text from GetPostString, then requests the response with
                    // the same timeout handling as SendWebRequest.
                    stream.Write(datas.GetPostString());
                    stream.Flush();
                    stream.Close();
                }

                IAsyncResult result = (IAsyncResult)req.BeginGetResponse(new AsyncCallback(onResponseCallback), t_state);
                if (result != null)
                {
                    ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, TimeoutCallback, t_state, Timeout, true);
                    allDone.WaitOne();
                }
            }
            catch (WebException e)
            {
                // Only WebException is caught here, and its WebExceptionStatus value becomes the
                // StatusCode.
                RaiseErrorResponse(e, t_state, (int)e.Status);
            }
        }

        //回调
        private void onResponseCallback(IAsyncResult asyncResult)
        {
            StateObject state = (StateObject)asyncResult.AsyncState;
            HttpWebRequest request = state.Request;

            HttpWebResponse myHttpWebResponse = null;
            try
            {
                // EndGetResponse throws WebException both for HTTP error statuses and for network
                // failures; both cases are handled below.
                myHttpWebResponse = (HttpWebResponse)request.EndGetResponse(asyncResult);

                using (var stream = myHttpWebResponse.GetResponseStream())
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        var byt = new byte[1024 * 64];
                        int read = -1;
                        // Copies the body in 64 KB chunks until Read returns 0 at the end of the
                        // stream.
                        while ((read = stream.Read(byt, 0, byt.Length)) > 0)
                        {
                            ms.Write(byt, 0, read);
                        }

                        state.Response.Data = ms.ToArray();

                        stream.Close();
                        stream.Dispose();

                        ms.Close();
                        ms.Dispose();
                    }
                }
                myHttpWebResponse.Close();
                request.Abort();
                try
                {
                    // If the body is not valid JSON, RaiseErrorResponse reports StatusCode 999
                    // with Data still filled. The InvokeCallback below is then skipped by the
                    // once-only flag.
                    state.Response.Json = JsonMapper.ToObject(System.Text.Encoding.UTF8.GetString(state.Response.Data));
                }
                catch (Exception e)
                {
                    RaiseErrorResponse(e, state, 999);
                }
                allDone.Set();
                IsDone = true;
                InvokeCallback(state);
            }
            catch (WebException e)
            {
                if (myHttpWebResponse != null)
                {
                    myHttpWebResponse.Close();
                }
                RaiseErrorResponse(e, state, (int)e.Status);
            }
            // Set on every exit, so a thread waiting on allDone is released even after an error.
            allDone.Set();
        }

        /// <summary>
        /// Every shown caller passes a code, so the 200 default is not used here. The exception's
        /// stack trace becomes the error text.
        /// </summary>
        private void RaiseErrorResponse(Exception exception, StateObject state, int stateCode = 200)
        {
            if (state.Request != null)
            {
                state.Request.Abort();
            }
            state.Response.StatusCode = stateCode;
            state.Response.Error = exception.StackTrace;

            allDone.Set();
            IsDone = true;
            InvokeCallback(state);
        }
    }

    /// <summary>
    /// Verb names for the method argument; HttpRequest uppercases whatever it receives.
    /// </summary>
    public const string kHttpVerbGET = "GET";
    public const string kHttpVerbHEAD = "HEAD";
    public const string kHttpVerbPOST = "POST";
    public const string kHttpVerbPUT = "PUT";
    public const string kHttpVerbCREATE = "CREATE";
    public const string kHttpVerbDELETE = "DELETE";
}

/// <summary>
/// Holds one request's outcome: status code, error text, raw body and parsed JSON.
/// </summary>
public class HttpResponse<T>
{
    public HttpResponse()
    {
        // Starts as success, and the failure paths overwrite the code.
        StatusCode = 200;
    }

    public HttpResponse(string url, long code, string error, T data)
    {
        Url = url;
        StatusCode = code;
        Data = data;
        Error = error;
    }

    /// <summary>
    /// Only 200 counts as success, so -1 for a timeout, 999 for bad JSON or any WebExceptionStatus
    /// number marks an error.
    /// </summary>
    public bool IsError { get { return StatusCode != 200; } }
    public string Url { get; set; }
    public long StatusCode { get; set; }
    public string Error { get; set; }
    public T Data { get; set; }

    public JsonData Json { get; set; }
}
