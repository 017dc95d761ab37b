// Stands in for the game's highscore server and its ad and event-log servers: one HttpListener on 127.0.0.1.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer : IDisposable
{
    private record Score(string Name, int Value, DateTime Time);

    // One line of the highscore answer, as the game's HighscoreEntry reads it.
    private record Entry(int Place, string Name, int Score);

    private static readonly string[][] _ads =
    {
        new[] { "https://store.example/app1", "Tower Tapper", "Tap the towers before they fall." },
        new[] { "https://store.example/app2", "Goblin Golf", "Eighteen holes, one goblin." },
        new[] { "https://store.example/app3", "Dungeon Dash", "Run, jump and loot in a dark dungeon." },
    };

    private readonly HttpListener _listener = new HttpListener();
    private readonly object _lock = new object();
    private readonly List<Score> _scores = new List<Score>();
    private readonly byte[] _png = MakePng(64, 64);
    private int _nextAd;
    private int _requestId;

    public string Url { get; }
    public List<string> Requests { get; } = new List<string>();
    public List<string> ClickThroughs { get; } = new List<string>();
    public List<string> LoggedEvents { get; } = new List<string>();

    public GameServer(int port = 0)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Url = "http://127.0.0.1:" + port;
        _listener.Prefixes.Add(Url + "/");
    }

    public void Start()
    {
        _listener.Start();
        new Thread(Listen) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        if (_listener.IsListening)
            _listener.Stop();
        _listener.Close();
    }

    // Stores a score as /Highscore/Add does, at the given time.
    public void AddScore(string name, int score, DateTime time)
    {
        lock (_lock)
            _scores.Add(new Score(name, score, time));
    }

    private void Listen()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = _listener.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Answer(context));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        try
        {
            Console.WriteLine("[server] " + context.Request.RawUrl);
            string type = "text/plain";
            byte[] body;
            lock (_lock)
            {
                Requests.Add(context.Request.RawUrl);
                body = Route(context.Request, ref type);
            }
            context.Response.StatusCode = body == null ? 404 : 200;
            body = body ?? Text("Not found");
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
        catch (Exception e)
        {
            Console.WriteLine("[server] failed: " + e.Message);
            context.Response.Abort();
        }
    }

    // The answer to a request; null for an unknown path.
    private byte[] Route(HttpListenerRequest request, ref string type)
    {
        NameValueCollection query = request.QueryString;
        string path = request.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
        int score;
        switch (path)
        {
            case "/highscore/add":
                int.TryParse(query["score"], out score);
                AddScore(query["name"] ?? "", score, DateTime.UtcNow);
                return Text("OK");
            case "/highscore/get":
                type = "application/json";
                return Text(HighscoreJson(int.TryParse(query["score"], out score) ? score : -1));
            case "/requestad/getbanner":
                return Text(NextAd(true, true));
            case "/requestad/getinterstitional":
                return Text(NextAd(true, false));
            case "/unitytest/ads/getadd.php":
                return Text(NextAd(false, true));
            case "/clickthroughlogclickthroughbanner":
            case "/clickthroughlogclickthroughinterstitional":
                string kind = path.EndsWith("banner") ? "Banner " : "Interstitional ";
                return Record(ClickThroughs, "click-through", kind + WebUtility.UrlDecode(request.Url.Query.TrimStart('?')));
            case "/loggedentries/adlogentry":
                return Record(LoggedEvents, "logged event", query["msg"] ?? "");
        }
        if (path.StartsWith("/adimage/") && path.EndsWith(".png"))
        {
            type = "image/png";
            return _png;
        }
        return null;
    }

    private static byte[] Record(List<string> list, string what, string entry)
    {
        list.Add(entry);
        Console.WriteLine("[server] " + what + ": " + entry);
        return Text("OK");
    }

    private static byte[] Text(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    // The lines of the next ad in turn, each answer with a new request id.
    private string NextAd(bool withRequestId, bool withText)
    {
        int index = _nextAd;
        _nextAd = (_nextAd + 1) % _ads.Length;
        List<string> lines = new List<string> { _ads[index][0], Url + "/AdImage/" + (index + 1) + ".png" };
        if (withRequestId)
            lines.Add((++_requestId).ToString());
        if (withText)
        {
            lines.Add(_ads[index][1]);
            lines.Add(_ads[index][2]);
        }
        return string.Join("\r\n", lines);
    }

    private string HighscoreJson(int score)
    {
        DateTime now = DateTime.UtcNow;
        List<Entry> daily = Ranked(now.AddDays(-1));
        List<Entry> weekly = Ranked(now.AddDays(-7));
        List<Entry> allTime = Ranked(DateTime.MinValue);
        Dictionary<string, List<Entry>> answer = new Dictionary<string, List<Entry>>
        {
            { "Daily", daily.Take(10).ToList() },
            { "Weekly", weekly.Take(10).ToList() },
            { "AllTime", allTime.Take(10).ToList() },
            { "MatchDaily", Around(daily, score) },
            { "MatchWeekly", Around(weekly, score) },
            { "MatchAllTime", Around(allTime, score) },
        };
        return JsonSerializer.Serialize(answer);
    }

    // The scores since the given time, best first, with their places.
    private List<Entry> Ranked(DateTime since)
    {
        return _scores.Where(s => s.Time >= since).OrderByDescending(s => s.Value)
            .Select((s, i) => new Entry(i, s.Name, s.Value)).ToList();
    }

    // Up to ten entries centred on the place the score takes; none for score -1.
    private static List<Entry> Around(List<Entry> ranked, int score)
    {
        if (score == -1)
            return new List<Entry>();
        int rank = ranked.Count(e => e.Score > score);
        int start = Math.Max(0, Math.Min(rank - 4, ranked.Count - 10));
        return ranked.Skip(start).Take(10).ToList();
    }

    // A blank white RGB PNG of the given size.
    private static byte[] MakePng(int width, int height)
    {
        byte[] raw = new byte[height * (1 + width * 3)];
        for (int i = 0; i < raw.Length; i++)
            raw[i] = (byte)(i % (1 + width * 3) == 0 ? 0 : 255);
        MemoryStream data = new MemoryStream();
        using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
            zlib.Write(raw, 0, raw.Length);

        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
        byte[] header = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(header, width);
        BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
        header[8] = 8; // bit depth
        header[9] = 2; // colour type: RGB
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", data.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    private static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] chunk = new byte[12 + data.Length];
        BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
        Array.Copy(data, 0, chunk, 8, data.Length);
        BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(8 + data.Length), Crc32(chunk, 4, 4 + data.Length));
        png.Write(chunk, 0, chunk.Length);
    }

    private static uint Crc32(byte[] buffer, int offset, int count)
    {
        uint crc = 0xFFFFFFFF;
        for (int i = offset; i < offset + count; i++)
        {
            crc ^= buffer[i];
            for (int k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
        }
        return ~crc;
    }
}
