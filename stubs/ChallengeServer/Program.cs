// Stand-in for the challenge backend that the app posts to (Settings.GeneralSettingsCountryAPI:
// POST /<path>/<method> for challenge_v3, challenge_v4, ChargedChallenge, OnlineWelveTraChallenge,
// DietGuide, banner, WelveTraChallengeV1), for the log server (GeneralSettingsLogServerAPI:
// POST /LogServer/DebugWriteLogString) and for the HTML pages the app opens in web views.
// State is kept in memory, seeded from seed.json beside it; answers are ResponseCode JSON
// ({IsSuccess, ErrorMsg, Data}) and always HTTP 200. Uploaded images are served under /img/,
// placeholder art under /art/, the kept log lines at GET /logs.
// Start: dotnet run --project stubs/ChallengeServer -- <port>   (or --port N, --seed FILE; port 0 = any free port)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ChallengeServer
{
    public class Req
    {
        public Dictionary<string, string> F = new(StringComparer.OrdinalIgnoreCase);
        public JsonObject J;
        public string Base, Name;
        /// <summary>First non-null value among the given keys (aliases), matched case-insensitively.</summary>
        public string this[params string[] keys] { get { foreach (var k in keys) if (F.TryGetValue(k, out var v) && v != null) return v; return null; } }
        public string S(params string[] keys) => this[keys] ?? "";
        public bool B(string k) => string.Equals(this[k], "true", StringComparison.OrdinalIgnoreCase);
        public JsonNode Node(string k) => J?.FirstOrDefault(p => string.Equals(p.Key, k, StringComparison.OrdinalIgnoreCase)).Value;
        public string Lang => S("LanguageCode");
    }

    public record Res(bool IsSuccess, string ErrorMsg, object Data);

    public static class Program
    {
        public static readonly JsonSerializerOptions Out = new() { IncludeFields = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping, Converters = { new LocalTime() } };

        /// <summary>DateTime values go out as local wall-clock time without an offset ("yyyy-MM-ddTHH:mm:ss").</summary>
        class LocalTime : System.Text.Json.Serialization.JsonConverter<DateTime>
        {
            public override DateTime Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) => DateTime.Parse(r.GetString());
            public override void Write(Utf8JsonWriter w, DateTime v, JsonSerializerOptions o) => w.WriteStringValue(v.ToString("yyyy-MM-ddTHH:mm:ss"));
        }
        public static readonly List<string> Logs = new();
        public static readonly Dictionary<string, (byte[] Bytes, string Type)> Images = new();
        static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

        public static void Log(string source, string text)
        {
            lock (Logs) Logs.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + source + "\t" + text);
        }

        /// <summary>Stores a Base64 image; returns its path under /img/, or null when it is not Base64.</summary>
        public static string SaveImage(string b64)
        {
            if (string.IsNullOrEmpty(b64)) return null;
            byte[] bytes;
            try { bytes = Convert.FromBase64String(b64.Contains(',') && b64.StartsWith("data:") ? b64[(b64.IndexOf(',') + 1)..] : b64); } catch (FormatException) { return null; }
            if (bytes.Length == 0) return null;
            bool png = bytes.Length > 4 && bytes[0] == 0x89 && bytes[1] == 0x50;
            lock (Images)
            {
                string name = "u" + (Images.Count + 1) + (png ? ".png" : ".jpg");
                Images[name] = (bytes, png ? "image/png" : "image/jpeg");
                return "/img/" + name;
            }
        }

        public static async Task Main(string[] args)
        {
            int port = 5080; string seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--seed" && i + 1 < args.Length) seed = args[++i];
                else if (int.TryParse(args[i], out var p)) port = p;
            }
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            var api = new Api(State.Load(seed));

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = Array.Empty<string>() });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            builder.WebHost.ConfigureKestrel(o => o.Limits.MaxRequestBodySize = null);
            var app = builder.Build();

            app.MapGet("/logs", (HttpContext c) =>
            {
                string table = c.Request.Query["table"];
                lock (Logs) return Results.Text(string.Join("\n", Logs.Where(l => table == null || l.Contains("\t" + table + "\t"))) + "\n", "text/plain; charset=utf-8");
            });
            app.MapGet("/img/{name}", (string name) =>
            {
                lock (Images) return Images.TryGetValue(name, out var im) ? Results.Bytes(im.Bytes, im.Type) : Results.NotFound();
            });
            // Placeholder art (badges, icons) and blob-storage file names that never reached this server.
            app.MapGet("/art/{**name}", () => Results.Bytes(BlankPng, "image/png"));
            app.MapGet("/blob/{**name}", () => Results.Bytes(BlankPng, "image/png"));
            app.MapGet("/{**path}", (HttpContext c, string path) => Pages.Answer(c, path));

            // Any prefix the CountryAPI setting carries is ignored: the last two segments are <path>/<method>.
            app.MapPost("/{**rest}", async (HttpContext c, string rest) =>
            {
                var seg = (rest ?? "").Split('/');
                var req = new Req { Base = c.Request.Scheme + "://" + c.Request.Host, Name = seg.Length < 2 ? seg[0] + "/" : seg[^2] + "/" + seg[^1] };
                string body;
                using (var sr = new StreamReader(c.Request.Body, Encoding.UTF8)) body = await sr.ReadToEndAsync();
                Parse(req, body, c.Request.ContentType ?? "");
                foreach (var q in c.Request.Query) req.F.TryAdd(q.Key, q.Value.ToString());
                Res res;
                try { res = api.Handle(req); }
                catch (Exception e) { Console.WriteLine("error in " + req.Name + ": " + e); res = new Res(false, e.GetType().Name + ": " + e.Message, null); }
                c.Response.ContentType = "application/json; charset=utf-8";
                await c.Response.WriteAsync(JsonSerializer.Serialize(res, Out));
            });

            await app.StartAsync();
            var addr = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()?.Addresses.FirstOrDefault();
            Console.WriteLine("ChallengeServer listening on " + addr);
            await app.WaitForShutdownAsync();
        }

        /// <summary>Form-encoded ('+' = space) or JSON body; JSON keys are flattened one level (nested values keep their JSON text).</summary>
        static void Parse(Req req, string body, string contentType)
        {
            var t = body.TrimStart();
            if (contentType.Contains("json", StringComparison.OrdinalIgnoreCase) || t.StartsWith("{"))
            {
                try { req.J = JsonNode.Parse(body) as JsonObject; } catch (JsonException) { }
                if (req.J != null)
                {
                    foreach (var p in req.J)
                        req.F[p.Key] = p.Value is JsonValue v ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString()) : p.Value?.ToJsonString();
                    return;
                }
            }
            foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                string k = WebUtility.UrlDecode(i < 0 ? pair : pair[..i]), v = i < 0 ? "" : WebUtility.UrlDecode(pair[(i + 1)..]);
                req.F[k] = v;
            }
        }
    }

    /// <summary>The HTML routes that the app opens in web views answer a plain page naming what it is.</summary>
    public static class Pages
    {
        static readonly Dictionary<string, string> Known = new(StringComparer.OrdinalIgnoreCase)
        {
            ["challenge_v3/ChallengeApplyView"] = "Challenge application", ["challenge_v3/ChallengeGuideView"] = "Nutrition and exercise guide",
            ["challenge_v3/ChallengeInfoView"] = "Challenge information", ["challenge_v3/ChallengeReportView"] = "Weekly challenge report",
            ["chargedchallenge/GetChargedMissionFeed"] = "Charged mission feed", ["chargedchallenge"] = "Charged challenge",
            ["ChargedChallenge/CouponView"] = "Challenge coupon", ["ChargedChallenge/QnAView"] = "Questions and answers",
            ["ChargedChallenge/ContentView"] = "Challenge content", ["DietGuide/DietGuideView"] = "Diet guide",
            ["OnlineWelveTraChallenge/BodyContestInfoView"] = "Body contest information", ["OnlineWelveTraChallenge/BodyContestImageView"] = "Body contest image",
            ["OnlineWelveTraChallenge/BodyContestVote"] = "Body contest vote", ["OnlineWelveTraChallenge/BodyContestResultView"] = "Body contest result",
            ["OnlineWelveTraChallenge/ChallengeApplyView"] = "Online challenge application", ["OnlineWelveTraChallenge/AdView"] = "Advertisement",
            ["challenge_v4/ChallengeBannerView"] = "Challenge banner",
        };

        public static IResult Answer(HttpContext c, string path)
        {
            path = (path ?? "").Trim('/');
            var seg = path.Split('/');
            if (seg.Length > 2 && !path.StartsWith("html/", StringComparison.OrdinalIgnoreCase)) path = seg[^2] + "/" + seg[^1];
            string title = Known.TryGetValue(path, out var t) ? t
                : path.StartsWith("html/app_", StringComparison.OrdinalIgnoreCase) && path.EndsWith("service_challenge.html", StringComparison.OrdinalIgnoreCase) ? "Challenge terms of service"
                : path.StartsWith("html/app_", StringComparison.OrdinalIgnoreCase) && path.EndsWith("privacy_challenge.html", StringComparison.OrdinalIgnoreCase) ? "Challenge privacy policy"
                : null;
            if (title == null) { Console.WriteLine("unknown page GET /" + path); return Results.NotFound(); }
            var q = string.Join("", c.Request.Query.Select(p => "<li>" + WebUtility.HtmlEncode(p.Key) + " = " + WebUtility.HtmlEncode(p.Value) + "</li>"));
            return Results.Content("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body><h1>" + title
                + "</h1><p>/" + WebUtility.HtmlEncode(path) + "</p><ul>" + q + "</ul></body></html>", "text/html; charset=utf-8");
        }
    }
}
