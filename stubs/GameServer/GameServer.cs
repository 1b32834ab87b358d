// Stands in for the game's HTTP server (not rebuilt): a small in-memory server on 127.0.0.1 that answers the client's form posts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
    public class HighscoreEntry
    {
        public string uid;
        public string hsid;
        public int highscore;
        public string data;
        public string country;
    }

    const string SignatureSecret = "YOUR_SIGNATURE_SECRET";

    public string Url { get; private set; }
    public bool AnswerErrors;
    public readonly HashSet<string> Registered = new HashSet<string>();
    public readonly Dictionary<string, string> Saves = new Dictionary<string, string>();
    public readonly Dictionary<string, Dictionary<string, string>> Profiles = new Dictionary<string, Dictionary<string, string>>();
    public readonly Dictionary<string, HighscoreEntry> Highscores = new Dictionary<string, HighscoreEntry>();

    readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
    readonly List<object[]> pingUpdates = new List<object[]>();
    readonly Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();
    readonly object sync = new object();
    HttpListener listener;
    Thread thread;

    public string Start()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        listener = new HttpListener();
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        thread = new Thread(Serve) { IsBackground = true };
        thread.Start();
        return Url;
    }

    public void Stop()
    {
        if (listener == null)
            return;
        listener.Close();
        listener = null;
        thread.Join(1000);
    }

    public void QueueGold(int value)
    {
        lock (sync)
            pingUpdates.Add(new object[] { "addGold", JsonSerializer.Serialize(new Dictionary<string, object> { { "value", value } }) });
    }

    public void QueueCar(string carId)
    {
        lock (sync)
            pingUpdates.Add(new object[] { "addCar", JsonSerializer.Serialize(new Dictionary<string, object> { { "value", carId } }) });
    }

    public void AddAsset(string path, byte[] bytes)
    {
        lock (sync)
            assets[path] = bytes;
    }

    void Serve()
    {
        var l = listener;
        while (l.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = l.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                lock (sync)
                    Handle(context);
            }
            catch (Exception e)
            {
                // No answer can go out once Stop() or the client has closed the connection.
                try
                {
                    Answer(context, 500, new { error = e.Message });
                }
                catch (Exception)
                {
                }
            }
        }
    }

    void Handle(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        if (AnswerErrors)
        {
            Answer(context, 500, new { error = "server error" });
            return;
        }
        if (assets.TryGetValue(path, out byte[] file))
        {
            context.Response.ContentType = "application/octet-stream";
            Write(context, 200, file);
            return;
        }

        Dictionary<string, string> form = ReadForm(context.Request);
        form.TryGetValue("uid", out string uid);
        if (path == "/api/token")
        {
            if (string.IsNullOrEmpty(uid))
            {
                Answer(context, 400, new { error = "no uid" });
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = uid;
            Answer(context, 200, new { token = token });
            return;
        }
        if (!form.TryGetValue("_token", out string given) || !form.TryGetValue("_signature", out string signature)
            || !tokens.TryGetValue(given, out string owner) || owner != uid || signature != Md5(given + ":" + SignatureSecret))
        {
            Answer(context, 403, new { error = "bad token or signature" });
            return;
        }

        switch (path)
        {
            case "/api/register":
                bool newUid = !Saves.ContainsKey(uid);
                Registered.Add(uid);
                Answer(context, 200, new { new_uid = newUid });
                return;
            case "/api/save":
                if (!form.TryGetValue("payload", out string payload))
                    break;
                Saves[uid] = payload;
                Answer(context, 200, new { save = true });
                return;
            case "/api/load":
                if (!Saves.TryGetValue(uid, out string saved))
                {
                    Answer(context, 404, new { error = "no saved data" });
                    return;
                }
                Write(context, 200, Encoding.UTF8.GetBytes(saved));
                return;
            case "/api/profile":
                if (!Profiles.TryGetValue(uid, out var profile))
                    Profiles[uid] = profile = new Dictionary<string, string>();
                foreach (string key in new[] { "country", "token", "account", "version" })
                    if (form.TryGetValue(key, out string value))
                        profile[key] = value;
                Answer(context, 200, new { save = true });
                return;
            case "/api/highscorePush":
                if (!form.TryGetValue("hsid", out string hsid) || !form.TryGetValue("highscore", out string score) || !int.TryParse(score, out int points))
                    break;
                if (!Highscores.TryGetValue(hsid, out var best) || points > best.highscore)
                {
                    form.TryGetValue("data", out string data);
                    form.TryGetValue("country", out string country);
                    Highscores[hsid] = new HighscoreEntry { uid = uid, hsid = hsid, highscore = points, data = data, country = country };
                }
                Answer(context, 200, new { save = true });
                return;
            case "/api/highscore":
                Answer(context, 200, new { highscore = Highscores.Values.Select(h => new { h.hsid, h.highscore, h.data, h.country, profile = new { key = h.uid } }).ToList() });
                return;
            case "/api/ping":
                var updates = pingUpdates.ToList();
                pingUpdates.Clear();
                Answer(context, 200, new { updates = updates });
                return;
            case "/api/assets":
                Answer(context, 200, new { update = assets.Keys.ToList() });
                return;
            default:
                Answer(context, 404, new { error = "not found" });
                return;
        }
        Answer(context, 400, new { error = "missing fields" });
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        var form = new Dictionary<string, string>();
        string body;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            body = reader.ReadToEnd();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? "" : pair.Substring(eq + 1);
            form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
        }
        return form;
    }

    static string Md5(string input)
    {
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
    }

    static void Answer(HttpListenerContext context, int status, object body)
    {
        context.Response.ContentType = "application/json";
        Write(context, status, JsonSerializer.SerializeToUtf8Bytes(body));
    }

    static void Write(HttpListenerContext context, int status, byte[] bytes)
    {
        context.Response.StatusCode = status;
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
