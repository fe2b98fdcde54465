// Stand-in for the game's web services (the game server, the cross-promotion ad server and the
// ip-api country look-up), not their code: a small loopback HTTP server for local runs and tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace StandInServer
{
    /// <summary>One entry of the promoted-games list (the data file holds an array of these).</summary>
    public class GameEntry
    {
        public int ID { get; set; }
        public string GameName { get; set; }
        public string Link { get; set; }
        public string Icon { get; set; }
        public string PhotoP { get; set; }
        public string PhotoL { get; set; }
        public string Package { get; set; }
        public string Category { get; set; }
    }

    public static class Server
    {
        static readonly object gate = new object();
        static HttpListener listener;
        static string baseAddress;

        // State, all in memory and guarded by `gate`.
        static List<GameEntry> games = new List<GameEntry>();
        static HashSet<string> imagePaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, AdCounts> counts = new Dictionary<string, AdCounts>();
        static readonly List<(string Package, string Shower, DateTime Time)> giftClaims = new List<(string, string, DateTime)>();
        static readonly Dictionary<string, User> usersByDevice = new Dictionary<string, User>();
        static readonly Dictionary<(int User, int Game), int[]> scores = new Dictionary<(int, int), int[]>();
        static int nextUserId = 1;

        static readonly byte[] blankPng = MakeBlankPng(8, 8);
        static readonly string[] scoreKeys = { "score_1", "score_2", "score_3", "score_4", "score_5" };
        static readonly JsonSerializerOptions jsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonSerializerOptions jsonIn = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        class AdCounts { public int View, Click, Install; public DateTime Time = DateTime.Now; }
        class User { public int Id; public string Username, DeviceId; public DateTime Created, Updated; }

        /// <summary>
        /// Stand-in server (not the real services): loads the games list from dataFile (default:
        /// games.json beside this assembly), listens on a free loopback port in the background and
        /// returns its base address "http://127.0.0.1:PORT". Users, tokens and counts live in memory.
        /// Calling it while running returns the running server's address.
        /// </summary>
        public static string Start(string dataFile = null)
        {
            lock (gate)
            {
                if (listener != null) return baseAddress;
                if (string.IsNullOrEmpty(dataFile))
                {
                    string dir = Path.GetDirectoryName(typeof(Server).Assembly.Location);
                    dataFile = Path.Combine(string.IsNullOrEmpty(dir) ? AppContext.BaseDirectory : dir, "games.json");
                }
                if (!File.Exists(dataFile)) throw new FileNotFoundException("Stand-in server: games list not found", dataFile);
                games = JsonSerializer.Deserialize<List<GameEntry>>(File.ReadAllText(dataFile), jsonIn) ?? new List<GameEntry>();
                imagePaths = new HashSet<string>(games.SelectMany(g => new[] { g.Icon, g.PhotoP, g.PhotoL })
                    .Where(p => !string.IsNullOrEmpty(p)).Select(PathOf), StringComparer.OrdinalIgnoreCase);

                for (int attempt = 0; ; attempt++)
                {
                    int port = FreePort();
                    var l = new HttpListener();
                    l.Prefixes.Add($"http://127.0.0.1:{port}/");
                    try { l.Start(); }
                    catch (HttpListenerException) when (attempt < 5) { l.Close(); continue; }
                    listener = l;
                    baseAddress = $"http://127.0.0.1:{port}";
                    break;
                }
                var running = listener;
                Task.Run(() => Serve(running));
                return baseAddress;
            }
        }

        /// <summary>Stops listening and forgets the in-memory state.</summary>
        public static void Stop()
        {
            lock (gate)
            {
                if (listener == null) return;
                try { listener.Close(); } catch (ObjectDisposedException) { }
                listener = null;
                baseAddress = null;
                counts.Clear(); giftClaims.Clear(); usersByDevice.Clear(); scores.Clear();
                nextUserId = 1;
            }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static async Task Serve(HttpListener l)
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { return; } // closed by Stop
                _ = Task.Run(() => Handle(ctx));
            }
        }

        // ---------------------------------------------------------------- routing

        static void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string path = req.Url.AbsolutePath;
            string route = path.TrimEnd('/').ToLowerInvariant();
            int status = 200;
            byte[] body;
            string type = "application/json; charset=utf-8";
            try
            {
                object answer;
                lock (gate)
                {
                    switch (route)
                    {
                        case "/api/game/get": answer = Need(req, "GET", ref status) ?? GameList(); break;
                        case "/api/bannerads/addinfo": answer = Need(req, "POST", ref status) ?? BannerAddInfo(ReadBody(req), ref status); break;
                        case "/api/giftads/addinfo": answer = Need(req, "POST", ref status) ?? GiftAddInfo(ReadBody(req), ref status); break;
                        case "/auth/login/guest": answer = Need(req, "POST", ref status) ?? GuestLogin(ReadBody(req), ref status); break;
                        case "/games/score": answer = Need(req, "PUT", ref status) ?? SendScore(req, ReadBody(req), ref status); break;
                        case "/games/leader-boards": answer = Need(req, "GET", ref status) ?? LeaderBoard(req, ref status); break;
                        case "/json": answer = Need(req, "GET", ref status) ?? CountryLookup(req); break;
                        default:
                            if (req.HttpMethod == "GET" && imagePaths.Contains(path)) { answer = null; break; }
                            status = 404;
                            answer = new { status = "failed", message = "not found: " + path };
                            break;
                    }
                }
                if (answer == null) { body = blankPng; type = "image/png"; }
                else body = JsonSerializer.SerializeToUtf8Bytes(answer, answer.GetType(), jsonOut);
            }
            catch (BadRequest e)
            {
                status = 400;
                body = JsonSerializer.SerializeToUtf8Bytes(e.Answer, e.Answer.GetType(), jsonOut);
            }
            catch (Exception e)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { status = "failed", message = e.Message }));
            }
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { } // the caller went away
        }

        static object Need(HttpListenerRequest req, string method, ref int status)
        {
            if (req.HttpMethod == method) return null;
            status = 405;
            return new { status = "failed", message = "use " + method };
        }

        class BadRequest : Exception { public object Answer; public BadRequest(object answer) { Answer = answer; } }

        /// <summary>The request's JSON object; a body that is not one answers 400 in the style of the route.</summary>
        static JsonObject ReadBody(HttpListenerRequest req)
        {
            string text;
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
            bool adServer = req.Url.AbsolutePath.StartsWith("/api/", StringComparison.OrdinalIgnoreCase);
            try
            {
                if (JsonNode.Parse(text) is JsonObject o) return o;
            }
            catch (JsonException) { }
            throw new BadRequest(adServer
                ? new { Success = false, Message = "body must be a JSON object", Data = (object)null }
                : (object)new { status = "failed", message = "body must be a JSON object" });
        }

        static JsonNode Field(JsonObject o, string name) =>
            o.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

        static string Str(JsonObject o, string name)
        {
            var v = Field(o, name) as JsonValue;
            if (v == null) return null;
            if (v.TryGetValue(out string s)) return s;
            return v.ToJsonString();
        }

        /// <summary>A number, a numeric string, or a bool (true = 1); null when absent or unreadable.</summary>
        static int? Int(JsonNode node)
        {
            if (node is not JsonValue v) return null;
            if (v.TryGetValue(out int i)) return i;
            if (v.TryGetValue(out double d) && d == Math.Floor(d) && Math.Abs(d) <= int.MaxValue) return (int)d;
            if (v.TryGetValue(out bool b)) return b ? 1 : 0;
            if (v.TryGetValue(out string s) && int.TryParse(s, out i)) return i;
            return null;
        }

        static string PathOf(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out var u) && u.Scheme.StartsWith("http") ? u.AbsolutePath : url;

        // ---------------------------------------------------------------- ad server

        /// <summary>The games list; image paths are made absolute on this server's base address.</summary>
        static object GameList()
        {
            string Abs(string p) => string.IsNullOrEmpty(p) || !p.StartsWith("/") ? p : baseAddress + p;
            var data = games.Select(g => new GameEntry
            {
                ID = g.ID, GameName = g.GameName, Link = g.Link, Package = g.Package, Category = g.Category,
                Icon = Abs(g.Icon), PhotoP = Abs(g.PhotoP), PhotoL = Abs(g.PhotoL),
            }).ToList();
            return new { Success = true, Message = "", Data = data };
        }

        static object AdAnswer(GameEntry game, AdCounts c) => new
        {
            Success = true,
            Message = "",
            Data = new { GameName = game.GameName, View = c.View, Click = c.Click, Install = c.Install, Time = c.Time },
        };

        static object AdFailure(string message) => new { Success = false, Message = message, Data = (object)null };

        static bool FindGame(string package, out GameEntry game, out AdCounts c, out object failure)
        {
            game = null; c = null; failure = null;
            if (string.IsNullOrEmpty(package)) { failure = AdFailure("Package is required"); return false; }
            game = games.FirstOrDefault(g => g.Package == package);
            if (game == null) { failure = AdFailure("no game with package " + package); return false; }
            if (!counts.TryGetValue(package, out c)) counts[package] = c = new AdCounts();
            return true;
        }

        /// <summary>{Package, View, Click, Install}: each true (or number) adds to the package's counts.</summary>
        static object BannerAddInfo(JsonObject body, ref int status)
        {
            if (!FindGame(Str(body, "Package"), out var game, out var c, out var failure)) return failure;
            c.View += Math.Max(0, Int(Field(body, "View")) ?? 0);
            c.Click += Math.Max(0, Int(Field(body, "Click")) ?? 0);
            c.Install += Math.Max(0, Int(Field(body, "Install")) ?? 0);
            c.Time = DateTime.Now;
            return AdAnswer(game, c);
        }

        /// <summary>{Package, Shower}: a gift claim, i.e. an install of Package shown by the Shower app.</summary>
        static object GiftAddInfo(JsonObject body, ref int status)
        {
            if (!FindGame(Str(body, "Package"), out var game, out var c, out var failure)) return failure;
            c.Install++;
            c.Time = DateTime.Now;
            giftClaims.Add((game.Package, Str(body, "Shower") ?? "", c.Time));
            return AdAnswer(game, c);
        }

        // ---------------------------------------------------------------- game server

        static object Failed(string message) => new { status = "failed", message };

        static object UserJson(User u) => new
        {
            id = u.Id, username = u.Username, device_id = u.DeviceId, unique_id = (string)null,
            data = "", role = "guest", created_at = u.Created, updated_at = u.Updated,
        };

        static User UserOfDevice(string deviceId)
        {
            if (!usersByDevice.TryGetValue(deviceId, out var u))
            {
                var now = DateTime.UtcNow;
                u = new User { Id = nextUserId++, DeviceId = deviceId, Created = now, Updated = now };
                u.Username = "Guest" + u.Id;
                usersByDevice[deviceId] = u;
            }
            return u;
        }

        // The token names its device and carries a check value, so a token the game saved in an
        // earlier run still works after the server restarts (the game logs in only once).
        static string Check(string deviceId) =>
            Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("stand-in-server:" + deviceId))).Substring(0, 24).ToLowerInvariant();

        static string TokenOf(string deviceId) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(deviceId)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + "." + Check(deviceId);

        /// <summary>The user named by "Authorization: Bearer TOKEN", or null for a missing or bad token.</summary>
        static User Caller(HttpListenerRequest req)
        {
            string auth = req.Headers["Authorization"] ?? "";
            if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
            string token = auth.Substring(7).Trim();
            int dot = token.LastIndexOf('.');
            if (dot <= 0) return null;
            string device;
            try
            {
                string b64 = token.Substring(0, dot).Replace('-', '+').Replace('_', '/');
                device = Encoding.UTF8.GetString(Convert.FromBase64String(b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=')));
            }
            catch (FormatException) { return null; }
            if (device.Length == 0 || token.Substring(dot + 1) != Check(device)) return null;
            return UserOfDevice(device);
        }

        /// <summary>{device_id, game_id}: finds or makes the device's user and returns its token.</summary>
        static object GuestLogin(JsonObject body, ref int status)
        {
            string device = Str(body, "device_id");
            if (string.IsNullOrWhiteSpace(device)) { status = 400; return Failed("device_id is required"); }
            var user = UserOfDevice(device);
            return new { status = "successful", message = "", data = new { access_token = TokenOf(device), user = UserJson(user) } };
        }

        /// <summary>{game_id, score_1..score_5}: keeps the caller's best per key; answers the board of the first key sent above 0 (else score_1).</summary>
        static object SendScore(HttpListenerRequest req, JsonObject body, ref int status)
        {
            var user = Caller(req);
            if (user == null) { status = 401; return Failed("bad or missing token"); }
            int? game = Int(Field(body, "game_id"));
            if (game == null) { status = 400; return Failed("game_id is required"); }
            if (!scores.TryGetValue((user.Id, game.Value), out var best)) scores[(user.Id, game.Value)] = best = new int[5];
            int orderKey = -1;
            for (int k = 0; k < 5; k++)
            {
                int? v = Int(Field(body, scoreKeys[k]));
                if (v == null) continue;
                if (v.Value > best[k]) best[k] = v.Value;
                if (orderKey < 0 && v.Value > 0) orderKey = k;
            }
            user.Updated = DateTime.UtcNow;
            return new { status = "successful", message = "", data = Board(game.Value, Math.Max(orderKey, 0), 10, user) };
        }

        /// <summary>?game_id=&amp;count=&amp;order_by_key=&amp;league=: the top `count` by the key and the caller's rank (0 if unknown).</summary>
        static object LeaderBoard(HttpListenerRequest req, ref int status)
        {
            var q = req.QueryString;
            if (!int.TryParse(q["game_id"], out int game)) { status = 400; return Failed("game_id is required"); }
            int count = int.TryParse(q["count"], out int n) ? Math.Clamp(n, 1, 100) : 10;
            int key = Array.IndexOf(scoreKeys, (q["order_by_key"] ?? "score_1").ToLowerInvariant());
            if (key < 0) { status = 400; return Failed("order_by_key must be one of " + string.Join(", ", scoreKeys)); }
            // `league` (the caller's league name) is accepted; every player of the game shares one board here.
            return new { status = "successful", message = "", data = Board(game, key, count, Caller(req)) };
        }

        static object Board(int game, int key, int count, User caller)
        {
            var users = usersByDevice.Values.ToDictionary(u => u.Id);
            var rows = scores.Where(s => s.Key.Game == game && users.ContainsKey(s.Key.User))
                .OrderByDescending(s => s.Value[key]).ThenBy(s => s.Key.User).ToList();
            int rank = caller == null ? 0 : rows.FindIndex(s => s.Key.User == caller.Id) + 1;
            var league = rows.Take(count).Select(s => new
            {
                user = new { id = s.Key.User, username = users[s.Key.User].Username, data = "" },
                score_1 = s.Value[0], score_2 = s.Value[1], score_3 = s.Value[2], score_4 = s.Value[3], score_5 = s.Value[4],
            }).ToList();
            return new { league, updated_at = DateTime.UtcNow, userRank = rank, order_by_key = scoreKeys[key] };
        }

        // ---------------------------------------------------------------- country look-up (ip-api /json)

        static object CountryLookup(HttpListenerRequest req)
        {
            var ip = req.RemoteEndPoint.Address;
            if (ip.IsIPv4MappedToIPv6) ip = ip.MapToIPv4();
            byte[] b = ip.GetAddressBytes();
            string message =
                IPAddress.IsLoopback(ip) ? "reserved range" :
                ip.AddressFamily == AddressFamily.InterNetwork && (b[0] == 10 || (b[0] == 172 && (b[1] & 0xF0) == 16) || (b[0] == 192 && b[1] == 168)) ? "private range" :
                ip.IsIPv6LinkLocal || ip.IsIPv6UniqueLocal ? "private range" :
                "no location data in the stand-in";
            return new { status = "fail", message, query = ip.ToString() };
        }

        // ---------------------------------------------------------------- a blank PNG

        static byte[] MakeBlankPng(int width, int height)
        {
            var raw = new byte[height * (1 + width * 4)];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width * 4; x++) raw[y * (1 + width * 4) + 1 + x] = 0xFF; // filter 0, opaque white RGBA
            var zipped = new MemoryStream();
            using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, leaveOpen: true)) z.Write(raw, 0, raw.Length);

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8; header[9] = 6; // 8-bit RGBA; compression, filter, interlace 0
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", zipped.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[12 + data.Length];
            BigEndian(buf, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
            Array.Copy(data, 0, buf, 8, data.Length);
            BigEndian(buf, 8 + data.Length, Crc32(buf, 4, 4 + data.Length));
            s.Write(buf, 0, buf.Length);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static uint Crc32(byte[] b, int start, int length)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = start; i < start + length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}
