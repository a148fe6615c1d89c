// Stand-in for the game's server: answers the game's HTTP calls from in-memory accounts seeded from its config tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using LitJson;

/// <summary>
/// HttpListener on 127.0.0.1. A POST to /Controller/Action runs the method named Controller_Action
/// (matched case-insensitively; a further '_' stands for '/': V1_auth_login is /v1/auth/login; a
/// leading /verify/ is the verify server) under one lock; the root path "" is the version call;
/// GET serves the CDN under /cdn/ and the notice page. Replies are JSON with the domain keys at the
/// root and "time"; a game error is {"error": code, "msg": text} with HTTP 200.
/// </summary>
public partial class GameServer : IDisposable
{
    public string Url { get; private set; }

    readonly HttpListener listener = new HttpListener();
    readonly string configDir;
    readonly object sync = new object();
    readonly Dictionary<string, MethodInfo> routes = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, List<JsonData>> tables = new Dictionary<string, List<JsonData>>();
    readonly HashSet<string> inviteNames = new HashSet<string>();
    readonly List<string> logs = new List<string>();
    bool maintenance;
    string stopStart = "", stopEnd = "", note = "", cdnDir;
    int cdnVersion = -1;

    public static GameServer Start(int port, string configDir)
    {
        clockShift = 0;
        return new GameServer(port, configDir);
    }

    GameServer(int port, string configDir)
    {
        this.configDir = configDir ?? "";
        foreach (MethodInfo m in typeof(GameServer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            ParameterInfo[] p = m.GetParameters();
            int i = m.Name.IndexOf('_');
            if (i > 0 && m.ReturnType == typeof(JsonData) && p.Length == 1 && p[0].ParameterType == typeof(Call))
            {
                routes[m.Name.Substring(0, i) + "/" + m.Name.Substring(i + 1).Replace('_', '/')] = m;
            }
        }
        routes[""] = typeof(GameServer).GetMethod("GetVersion", BindingFlags.Instance | BindingFlags.NonPublic);
        SeedNpcs();
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(Listen) { IsBackground = true, Name = "GameServer" }.Start();
    }

    public static void Main(string[] args)
    {
        int port = 0;
        string config = Path.Combine(AppContext.BaseDirectory, "Resources", "Config");
        if (!Directory.Exists(config))
        {
            config = Path.Combine("src", "Resources", "Config");
        }
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--config") config = args[++i];
            else if (!args[i].StartsWith("--")) port = int.Parse(args[i]);
            else if (args[i] != "--maintenance") i++;
        }
        GameServer server = Start(port, config);
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--invite-required") server.RequireInvite(args[++i]);
            else if (args[i] == "--maintenance") server.SetMaintenance(true, "", "");
            else if (args[i] == "--note") server.SetNote(args[++i]);
            else if (args[i] == "--cdn") server.SetCdn(args[++i], -1);
        }
        Console.WriteLine("GameServer " + server.Url + " config " + Path.GetFullPath(config));
        Thread.Sleep(Timeout.Infinite);
    }

    public void Stop()
    {
        if (listener.IsListening)
        {
            listener.Close();
        }
    }

    public void Dispose()
    {
        Stop();
    }

    // ---- test flags ----

    /// <summary>The account of this name is asked for an invite code at login, and no code is accepted.</summary>
    public void RequireInvite(string username)
    {
        lock (sync) inviteNames.Add(username);
    }

    /// <summary>Common/Stop reports the server down with this window; sign-in and game calls are refused.</summary>
    public void SetMaintenance(bool on, string startTime, string endTime)
    {
        lock (sync)
        {
            maintenance = on;
            stopStart = startTime ?? "";
            stopEnd = endTime ?? "";
        }
    }

    /// <summary>
    /// The server's clock moves on by seconds (a run of time a test lets pass); the clock is the
    /// process's, and a new server starts it on the real time again.
    /// </summary>
    public void PassTime(int seconds)
    {
        lock (sync) clockShift += seconds;
    }

    public void SetNote(string text)
    {
        lock (sync) note = text ?? "";
    }

    /// <summary>Files under folder are the CDN's asset list at this version (-1: the shipped "new").</summary>
    public void SetCdn(string folder, int version)
    {
        lock (sync)
        {
            cdnDir = folder;
            cdnVersion = version;
        }
    }

    /// <summary>Contents posted to Version/Log, oldest first.</summary>
    public string[] Logs
    {
        get { lock (sync) return logs.ToArray(); }
    }

    // ---- HTTP ----

    void Listen()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            // A thread of its own, not the pool: in-process callers may block pool threads on the reply.
            new Thread(() => Serve(ctx)) { IsBackground = true }.Start();
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).Trim('/');
        path = path.StartsWith("verify/") ? path.Substring(7) : path;
        string type = "application/json; charset=utf-8";
        int status = 200;
        byte[] body;
        try
        {
            if (ctx.Request.HttpMethod == "GET")
            {
                lock (sync) body = Get(path, ref type);
            }
            else
            {
                string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                body = Encoding.UTF8.GetBytes(Post(path, HttpUtility.ParseQueryString(text), ref status).ToJson());
            }
        }
        catch (Exception e)
        {
            Exception x = e.InnerException ?? e;
            status = 500;
            body = Encoding.UTF8.GetBytes(Error(500, x.GetType().Name + ": " + x.Message).ToJson());
        }
        if (body == null)
        {
            status = 404;
            body = new byte[0];
        }
        try
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
        catch (Exception)
        {
            // The client went away.
        }
    }

    JsonData Post(string path, NameValueCollection form, ref int status)
    {
        MethodInfo m;
        if (!routes.TryGetValue(path, out m))
        {
            status = 404;
            return Error(404, "no such call: " + path);
        }
        Call c = new Call(this, form);
        lock (sync)
        {
            try
            {
                JsonData reply = (JsonData)m.Invoke(this, new object[] { c });
                if (!c.Keyed)
                {
                    reply["time"] = Now;
                }
                return reply;
            }
            catch (TargetInvocationException e) when (e.InnerException is GameError)
            {
                GameError g = (GameError)e.InnerException;
                return Error(g.Code, g.Message);
            }
        }
    }

    byte[] Get(string path, ref string type)
    {
        string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 1 && (parts[0] == "notice" || parts[0] == "update"))
        {
            type = "text/plain; charset=utf-8";
            return Encoding.UTF8.GetBytes(parts[0] == "notice" ? note : "client " + Shipped("base") + "." + CdnVersion);
        }
        // cdn/<ServerRes>/<Platform>/version.json and cdn/<ServerRes>/<Platform>/<version>/Assets/<name>
        if (parts.Length == 4 && parts[0] == "cdn" && parts[3] == "version.json")
        {
            return Encoding.UTF8.GetBytes(FileList().ToJson());
        }
        if (parts.Length < 6 || parts[0] != "cdn" || parts[4] != "Assets" || cdnDir == null)
        {
            return null;
        }
        string root = Path.GetFullPath(cdnDir) + Path.DirectorySeparatorChar;
        string file = Path.GetFullPath(Path.Combine(root, string.Join("/", parts, 5, parts.Length - 5)));
        if (!file.StartsWith(root) || !File.Exists(file))
        {
            return null;
        }
        type = "application/octet-stream";
        return File.ReadAllBytes(file);
    }

    /// <summary>The CDN's version.json: {version, files: [{name, version, size, md5}]}.</summary>
    JsonData FileList()
    {
        JsonData files = Arr();
        if (cdnDir != null && Directory.Exists(cdnDir))
        {
            foreach (string f in Directory.GetFiles(cdnDir, "*", SearchOption.AllDirectories))
            {
                byte[] bytes = File.ReadAllBytes(f);
                files.Add(Obj("name", Path.GetRelativePath(cdnDir, f).Replace('\\', '/'), "version", CdnVersion,
                    "size", bytes.Length, "md5", Convert.ToHexStringLower(MD5.HashData(bytes))));
            }
        }
        return Obj("version", CdnVersion, "files", files);
    }

    int CdnVersion
    {
        get { return cdnVersion >= 0 ? cdnVersion : Shipped("new"); }
    }

    int Shipped(string key)
    {
        List<JsonData> rows = Rows("version");
        return rows.Count > 0 ? Int(rows[0], key) : 0;
    }

    // ---- requests, errors ----

    class GameError : Exception
    {
        public readonly int Code;

        public GameError(int code, string msg) : base(msg)
        {
            Code = code;
        }
    }

    /// <summary>One request: its form fields and, through User, the account its token signs in.</summary>
    class Call
    {
        readonly GameServer server;
        readonly NameValueCollection form;
        /// <summary>Set by a handler whose reply is keyed by ids: no "time" is added to it.</summary>
        public bool Keyed;

        public Call(GameServer server, NameValueCollection form)
        {
            this.server = server;
            this.form = form;
        }

        public string this[string key]
        {
            get { return form[key] ?? ""; }
        }

        public int Int(string key)
        {
            int v;
            int.TryParse(this[key], out v);
            return v;
        }

        public Account User
        {
            get
            {
                Account a;
                if (!server.tokens.TryGetValue(this["token"], out a))
                {
                    throw new GameError(Errors.NoSession, "not signed in");
                }
                server.CheckOpen();
                if (server.inviteNames.Contains(a.Name))
                {
                    throw new GameError(Errors.Invite, "invite code required");
                }
                return a;
            }
        }
    }

    /// <summary>The "error" codes of a game error reply.</summary>
    public static class Errors
    {
        public const int BadRequest = 1, WrongPassword = 2, NameTaken = 3, NoSession = 4, Invite = 5,
            NotEnough = 6, UnknownRequestId = 7, BadNickname = 8, NoDebugLogin = 9, Maintenance = 10, NoSuchMap = 11;
    }

    void CheckOpen()
    {
        if (maintenance)
        {
            throw new GameError(Errors.Maintenance, "server under maintenance");
        }
    }

    static JsonData Error(int code, string msg)
    {
        return Obj("error", code, "msg", msg, "time", Now);
    }

    static int clockShift;

    static int Now
    {
        get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + clockShift; }
    }

    static string NewId()
    {
        return Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
    }

    // ---- JSON ----

    static JsonData Obj(params object[] kv)
    {
        JsonData o = new JsonData();
        o.SetJsonType(JsonType.Object);
        for (int i = 0; i + 1 < kv.Length; i += 2)
        {
            o[(string)kv[i]] = Wrap(kv[i + 1]);
        }
        return o;
    }

    static JsonData Arr(IEnumerable items = null)
    {
        JsonData a = new JsonData();
        a.SetJsonType(JsonType.Array);
        if (items != null)
        {
            foreach (object item in items)
            {
                a.Add(Wrap(item));
            }
        }
        return a;
    }

    static JsonData Wrap(object v)
    {
        return v == null || v is JsonData ? (JsonData)v : new JsonData(v);
    }

    // ---- config tables: <configDir>/<table>.json, an array of rows, an object of rows, or one row ----

    List<JsonData> Rows(string table)
    {
        List<JsonData> rows;
        if (tables.TryGetValue(table, out rows))
        {
            return rows;
        }
        rows = new List<JsonData>();
        string file = Path.Combine(configDir, table + ".json");
        if (File.Exists(file))
        {
            JsonData data = JsonMapper.ToObject(File.ReadAllText(file));
            bool keyed = data.IsObject;
            if (keyed)
            {
                foreach (string k in data.Keys)
                {
                    keyed &= data[k] != null && data[k].IsObject;
                }
            }
            if (data.IsArray || (keyed && data.Count > 0))
            {
                for (int i = 0; i < data.Count; i++)
                {
                    rows.Add(data[i]);
                }
            }
            else
            {
                rows.Add(data);
            }
        }
        tables[table] = rows;
        return rows;
    }

    JsonData Row(string table, string idKey, long id)
    {
        foreach (JsonData row in Rows(table))
        {
            if (Num(row, idKey) == id)
            {
                return row;
            }
        }
        return null;
    }

    JsonData GameConfig
    {
        get
        {
            List<JsonData> rows = Rows("game_config");
            return rows.Count > 0 ? rows[0] : null;
        }
    }

    static JsonData Field(JsonData row, string key)
    {
        return row != null && row.IsObject && row.ContainsKey(key) ? row[key] : null;
    }

    static long Num(JsonData v)
    {
        long n;
        if (v == null) return 0;
        if (v.IsInt) return (int)v;
        if (v.IsLong) return (long)v;
        if (v.IsDouble) return (long)(double)v;
        long.TryParse(v.ToString(), out n);
        return n;
    }

    static long Num(JsonData row, string key)
    {
        return Num(Field(row, key));
    }

    static int Int(JsonData row, string key)
    {
        return (int)Num(row, key);
    }

    static string Str(JsonData row, string key)
    {
        JsonData v = Field(row, key);
        return v == null ? "" : v.ToString();
    }
}
