// Stands in for the fleet monitoring server: the REST routes of Lormenex.Mobile.DataSource's API interfaces, answered from data.json on loopback.
using System.Buffers.Text;
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.WebUtilities;

namespace Server;

public static class Program
{
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web) { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };
    private static readonly string[] PeriodTypes = { "", "day", "week", "month", "quarter", "year" };
    private static readonly DateTime Epoch = new(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Main(string[] args) => BuildApp(args).Run();

    /// <summary>Starts the server in-process on loopback (port 0 picks a free port; read it from app.Urls).</summary>
    public static async Task<WebApplication> Start(int httpPort = 0, params string[] args)
    {
        var app = BuildApp(args.Append($"--HttpPort={httpPort}").ToArray());
        await app.StartAsync();
        return app;
    }

    /// <summary>Settings: HttpPort, HttpsPort + CertFile/KeyFile (PEM), DataFile, TokenLifetime/RefreshLifetime (seconds, else data.json's); from the command line or the environment.</summary>
    public static WebApplication BuildApp(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var cfg = builder.Configuration;
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(k =>
        {
            k.Listen(IPAddress.Loopback, cfg.GetValue("HttpPort", 0));
            if (cfg["HttpsPort"] is string https)
                k.Listen(IPAddress.Loopback, int.Parse(https), o => o.UseHttps(X509Certificate2.CreateFromPemFile(cfg["CertFile"], cfg["KeyFile"])));
        });
        var app = builder.Build();
        var fleet = new Fleet(cfg["DataFile"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
        Map(app, fleet);
        return app;
    }

    private static void Map(WebApplication app, Fleet fleet)
    {
        app.Use(async (ctx, next) =>
        {
            try { await next(ctx); }
            catch (Exception e) when (e is FormatException or JsonException or InvalidOperationException)
            {
                await Error(400, "Bad request", e.Message).ExecuteAsync(ctx);
            }
        });
        var key = Encoding.UTF8.GetBytes((string)fleet.Data["signingKey"]);
        var refreshTokens = new Dictionary<string, (int Account, DateTime Expires)>();
        var links = new Dictionary<string, (int Account, int[] Cars, DateTime ValidTo)>();
        var newsStatus = new Dictionary<(int, int), string>();
        int? AccountOf(HttpRequest req) => Verify(key, req.Headers.Authorization.ToString().Replace("Bearer ", ""));

        app.MapPost("/v2.1/oauth/token", async (HttpRequest req) =>
        {
            var body = await JsonNode.ParseAsync(req.Body);
            string V(string name) => (string)body?[name];
            if (!fleet.List("clients").Any(c => (string)c["clientId"] == V("clientId") && (string)c["clientSecret"] == V("clientSecret")))
                return Error(401, "invalid_client", "Unknown client id or client secret.");
            int account;
            if (V("grantType") == "refresh_token")
            {
                lock (refreshTokens)
                    if (!refreshTokens.Remove(V("refreshToken") ?? "", out var stored) || stored.Expires < DateTime.UtcNow)
                        return Error(401, "invalid_grant", "The refresh token is unknown or expired.", "Sign in again.");
                    else
                        account = stored.Account;
            }
            else if (V("grantType") == "password")
            {
                var found = fleet.List("accounts").FirstOrDefault(a => (string)a["login"] == V("username") && (string)a["password"] == V("password"));
                if (found == null)
                    return Error(401, "invalid_grant", "Wrong login or password.", "Check the login and the password.");
                account = (int)found["id"];
            }
            else
                return Error(400, "unsupported_grant_type", "The grant type must be password or refresh_token.");
            var lifetime = app.Configuration.GetValue("TokenLifetime", (int)fleet.Data["tokenLifetime"]);
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var newRefresh = Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));
            lock (refreshTokens)
                refreshTokens[newRefresh] = (account, DateTime.UtcNow.AddSeconds(app.Configuration.GetValue("RefreshLifetime", (int)fleet.Data["refreshLifetime"])));
            return Json(new { accessToken = Sign(key, new { accountId = account, iat = now, exp = now + lifetime }), refreshToken = newRefresh, expiresIn = lifetime, tokenType = "Bearer" });
        });

        app.MapGet("/v2.1/pic/cars/car_{id:int}.svg", (int id) =>
            fleet.List("carTypes").FirstOrDefault(t => (int)t["id"] == id) is JsonObject type
                ? Results.Content($"<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 24 24\"><path fill=\"{type["color"]}\" d=\"M4 16V9l3-5h10l3 5v7h-2a2 2 0 0 1-4 0H10a2 2 0 0 1-4 0z\"/></svg>", "image/svg+xml")
                : Error(404, "Not found", $"No car type {id}."));

        app.MapGet("/spectator/{token}", (string token) =>
        {
            lock (links)
                if (!links.TryGetValue(token, out var link) || link.ValidTo < DateTime.UtcNow)
                    return Error(404, "Not found", "The link is unknown or has expired.");
                else
                    return Json(new { data = link.Cars.Select(c => State(fleet, fleet.Find("cars", link.Account, c))).Where(s => s != null) });
        });

        // Everything below needs a valid bearer token whose account is the one in the path.
        var api = app.MapGroup("").AddEndpointFilter(async (ctx, next) =>
        {
            var account = AccountOf(ctx.HttpContext.Request);
            if (account == null)
                return Error(401, "Unauthorized", "The access token is missing, invalid or expired.", "Sign in again.");
            if (ctx.HttpContext.Request.RouteValues["account"] is string path && path != account.ToString())
                return Error(403, "Forbidden", "The token belongs to another account.");
            ctx.HttpContext.Items["account"] = account.Value;
            return await next(ctx);
        });

        api.MapGet("/v2.1/sensors", () => Json(new
        {
            data = fleet.List("sensors").Select(s => Item(s["id"], "sensor", new { sensorName = (string)s["name"], destination = (int)s["destination"], sensorType = (int)s["sensorType"] }))
        }));

        api.MapGet("/v2.1/carsTypes", () => Json(new
        {
            data = fleet.List("carTypes").Select(t => Item(t["id"], "carType", new { description = (string)t["description"], category = (int)t["category"], icon = $"car_{t["id"]}.svg" }))
        }));

        api.MapGet("/v2.1/client/about", () =>
        {
            var about = fleet.Data["about"];
            return Results.Content($"<html><head><style>body {{ box-sizing: border-box; margin: 16px; }}</style></head><body><h2>{about["title"]}</h2><p>{about["text"]}</p>" +
                $"<p>{fleet.List("cars").Count()} vehicles on this server.</p><p><a href=\"mailto:{about["supportMail"]}\">{about["supportMail"]}</a></p></body></html>", "text/html");
        });

        api.MapGet("/v2.1/user/{account:int}/groups", (int account) => Json(new
        {
            data = fleet.Own("groups", account).Select(g => Item(g["id"], "group",
                new { hidden = (int?)g["hidden"] ?? 0, name = (string)g["name"], dateOfCreation = fleet.At((string)g["created"]), type = (int)g["type"] },
                new { cars = Refs(g["cars"], "car"), drivers = Refs(g["drivers"], "driver"), zones = Refs(new JsonArray(), "zone") }))
        }));

        api.MapPost("/v2.1/user/{account:int}/spectator", async (int account, HttpRequest req) =>
        {
            var attributes = (await JsonNode.ParseAsync(req.Body))?["data"]?["attributes"];
            var validTo = attributes?["validTo"] is JsonNode v ? Time((string)v) : DateTime.MinValue;
            var cars = (attributes?["carIds"] as JsonArray ?? new JsonArray()).Select(c => (int)c).ToArray();
            if (validTo <= DateTime.UtcNow || cars.Length == 0 || cars.Any(c => fleet.Find("cars", account, c) == null))
                return Error(400, "Bad request", "The link needs a future end time and cars of this account.");
            var token = Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(16));
            lock (links)
                links[token] = (account, cars, validTo);
            return Json(new { data = Item(token, "spectator", new { mapLink = $"{req.Scheme}://{req.Host}/spectator/{token}", note = (string)attributes["note"], validTo, carIds = cars }) });
        });

        api.MapPost("/ajax.php", async (HttpRequest req) =>
        {
            var form = QueryHelpers.ParseQuery(await new StreamReader(req.Body).ReadToEndAsync());
            double[] Values(string name) => form.Where(f => f.Key.StartsWith(name)).OrderBy(f => int.TryParse(Regex.Match(f.Key, @"\d+").Value, out var i) ? i : 0)
                .SelectMany(f => f.Value).Select(v => double.Parse(v, Inv)).ToArray();
            var lats = Values("lat");
            var lons = Values("lon");
            return Json(new { locations = lats.Zip(lons, (lat, lon) => new { location = fleet.Geocode(lat, lon) }) });
        });

        api.MapGet("/v2.1/user/{account:int}/events/types", (int account) => Json(new
        {
            data = fleet.List("eventTypes").Select((t, i) => Item(i + 1, "eventType", new { name = (string)t["name"], description = (string)t["description"], backgroundColor = (string)t["color"] }))
        }));

        object News(int account, JsonNode n) => Item(n["id"], "infoMessage", new
        {
            title = (string)n["title"], message = (string)n["message"], tillDate = fleet.Today.AddDays((int)n["tillDays"]),
            unclosable = (bool)n["unclosable"], level = (int)n["level"], status = newsStatus.GetValueOrDefault((account, (int)n["id"]), "new")
        });

        api.MapGet("/v2.1/user/{account:int}/infoMessages", (int account) =>
        {
            lock (newsStatus)
                return Json(new { data = fleet.List("news").Select(n => News(account, n)).ToList() });
        });

        api.MapMethods("/v2.1/user/{account:int}/infoMessages/{id:int}", new[] { "PATCH" }, async (int account, int id, HttpRequest req) =>
        {
            if (fleet.List("news").FirstOrDefault(n => (int)n["id"] == id) is not JsonObject news)
                return Error(404, "Not found", $"No news {id}.");
            var status = (string)(await JsonNode.ParseAsync(req.Body))?["data"]?["attributes"]?["status"] ?? "viewed";
            lock (newsStatus)
            {
                newsStatus[(account, id)] = status;
                return Json(new { data = News(account, news) });
            }
        });

        api.MapGet("/v2.1/user/{account:int}/drivers", (int account, HttpRequest req) => Page(req, fleet.Own("drivers", account).Select(d => Driver(fleet, d))));

        api.MapGet("/v2.1/user/{account:int}/drivers/{id:int}", (int account, int id) =>
            fleet.Find("drivers", account, id) is JsonObject d ? Json(new { data = Driver(fleet, d) }) : Error(404, "Not found", $"No driver {id}."));

        api.MapGet("/v2.1/user/{account:int}/drivers/{id:int}/phones", (int account, int id) =>
            fleet.Find("drivers", account, id) is JsonObject d ? Json(new { data = d["phones"].AsArray().Select(Phone) }) : Error(404, "Not found", $"No driver {id}."));

        api.MapGet("/v2.1/user/{account:int}/drivers/{id:int}/phones/{phone:int}", (int account, int id, int phone) =>
            fleet.Find("drivers", account, id)?["phones"].AsArray().FirstOrDefault(p => (int)p["id"] == phone) is JsonNode p
                ? Json(new { data = Phone(p) }) : Error(404, "Not found", $"No phone {phone} of driver {id}."));

        api.MapGet("/v2.1/user/{account:int}/carDriversHistory", (int account, HttpRequest req) =>
            Page(req, fleet.List("driverHistory").Where(h => fleet.Find("cars", account, (int)h["car"]) != null).Select(h => Item(h["id"], "carDriverHistory",
                new { bindDate = fleet.At((string)h["bind"]), unbindDate = h["unbind"] is JsonNode u ? fleet.At((string)u) : (DateTime?)null, bindByKey = (bool)h["byKey"] },
                new { car = Ref(h["car"], "car"), driver = Ref(h["driver"], "driver") }))));

        api.MapGet("/v2.1/user/{account:int}/cars", (int account, HttpRequest req) => Page(req, fleet.Own("cars", account).Select(c => Item(c["id"], "car",
            new { isHidden = (int?)c["isHidden"] ?? 0, regNumber = (string)c["regNumber"], model = (string)c["model"], vin = (string)c["vin"], inventoryNumber = (string)c["inventoryNumber"] },
            new { carType = Ref(c["type"], "carType") }))));

        api.MapGet("/v2.1/user/{account:int}/cars/states", (int account, HttpRequest req) => Page(req, fleet.Own("cars", account).Select(c => State(fleet, c)).Where(s => s != null)));

        api.MapGet("/v2.1/user/{account:int}/cars/states/{car:int}", (int account, int car) =>
            State(fleet, fleet.Find("cars", account, car)) is object state ? Json(new { data = state }) : Error(404, "Not found", $"No state of car {car}."));

        api.MapGet("/v2.1/user/{account:int}/cars/{car:int}/history/aggregated/{from}/{to}", (int account, int car, string from, string to) =>
            fleet.Find("cars", account, car) is JsonObject c
                ? Json(new { data = Aggregated(fleet, c, Time(from), Time(to)) }) : Error(404, "Not found", $"No car {car}."));

        api.MapGet("/v2.1/user/{account:int}/cars/aggregated/{from}/{type}", (int account, string from, string type, HttpRequest req) =>
        {
            if (Array.IndexOf(PeriodTypes, type) < 1)
                return Error(400, "Bad request", $"Unknown period type {type}.");
            var ids = Ints(req.Query["car_ids"]);
            var to = req.Query["date_to"] is { Count: > 0 } t ? Time(t) : DateTime.UtcNow;
            var items = new List<object>();
            foreach (var car in fleet.Own("cars", account).Where(c => ids.Length == 0 || ids.Contains((int)c["id"])))
                for (var start = PeriodStart(type, Time(from)); start < to; start = PeriodEnd(type, start))
                    items.Add(Aggregated(fleet, car, start, PeriodEnd(type, start)));
            return Page(req, items);
        });

        api.MapGet("/v2.1/user/{account:int}/cars/{car:int}/history/track/{from}/{to}", (int account, int car, string from, string to, HttpRequest req) =>
        {
            if (fleet.Find("cars", account, car) is not JsonObject c)
                return Error(404, "Not found", $"No car {car}.");
            DateTime f = Time(from), t = Time(to);
            var types = Names(req);
            var track = fleet.Track(c);
            var records = track.Where(p => p.Time >= f && p.Time <= t).ToList();
            var events = Events(fleet, c, track, f, t).Where(e => Wanted(types, e.Type)).Select(e => new
            {
                beginRecordId = records.FirstOrDefault(p => p.Time >= e.Begin && p.Time < e.Begin.AddMinutes(1))?.Id, type = e.Type, beginRecordDate = e.Begin, endRecordDate = e.End
            });
            return Json(new
            {
                data = Item(car, "carTrack", new
                {
                    events,
                    records = records.Select(p => new { recordId = p.Id, lat = p.Lat, lon = p.Lon, recordDate = p.Time, sensors = Sensors(p, c), direction = p.Direction, velocity = p.Velocity })
                })
            });
        });

        api.MapGet("/v2.1/user/{account:int}/cars/{car:int}/history/events/{from}/{to}", (int account, int car, string from, string to, HttpRequest req) =>
        {
            if (fleet.Find("cars", account, car) is not JsonObject c)
                return Error(404, "Not found", $"No car {car}.");
            var types = Names(req);
            return Json(new
            {
                data = Events(fleet, c, fleet.Track(c), Time(from), Time(to)).Where(e => Wanted(types, e.Type)).Select((e, i) => Item(i + 1, "carEvent", new
                {
                    type = e.Type, beginRecordDate = e.Begin, endRecordDate = e.End,
                    beginCoords = new { lat = e.From?.Lat, lon = e.From?.Lon }, endCoords = new { lat = e.To?.Lat, lon = e.To?.Lon }, extraData = e.Extra
                }))
            });
        });

        // A period ends one second before the next one starts, as the app's ranges do.
        api.MapGet("/v2.1/user/{account:int}/olap/periods", (int account, HttpRequest req) =>
        {
            var filter = req.Query["filter[olapPeriod]"].ToString();
            var type = Regex.Match(filter, @"PeriodType,'(\w+)'").Groups[1].Value;
            if (Array.IndexOf(PeriodTypes, type) < 1)
                return Error(400, "Bad request", $"Unknown period type '{type}'.");
            var from = Time(Regex.Match(filter, @"gte\(DateFrom,'([^']+)'").Groups[1].Value);
            var to = Time(Regex.Match(filter, @"lte\(DateFrom,'([^']+)'").Groups[1].Value);
            var periods = new List<object>();
            for (var start = PeriodStart(type, from); start <= to && start <= DateTime.UtcNow; start = PeriodEnd(type, start))
                if (start >= from)
                    periods.Add(Item(Array.IndexOf(PeriodTypes, type) * 100000 + (start - Epoch).Days, "olapPeriod",
                        new { dateFrom = start, dateTo = PeriodEnd(type, start).AddSeconds(-1), periodType = type, dateOfCreation = start }));
            return Json(new { data = periods });
        });

        api.MapGet("/v2.1/user/{account:int}/olap/cars", (int account, HttpRequest req) =>
        {
            var filter = req.Query["filter[olapData]"].ToString();
            int[] In(string name) => Ints(Regex.Match(filter, $@"in\({name},([\d,]+)\)").Groups[1].Value);
            var values = new List<object>();
            foreach (var period in In("Period").Where(p => p / 100000 is >= 1 and <= 5))
            {
                var type = PeriodTypes[period / 100000];
                var start = Epoch.AddDays(period % 100000);
                foreach (var car in In("Object").Select(c => fleet.Find("cars", account, c)).Where(c => c != null))
                {
                    var totals = fleet.Sum(car, start, PeriodEnd(type, start));
                    foreach (var indicator in In("Indicator"))
                        if (Indicator(totals, indicator) is double value)
                            values.Add(Item($"{period}.{car["id"]}.{indicator}", "olapData", new { value = Math.Round(value, 2) },
                                new { period = Ref(period, "olapPeriod"), @object = Ref(car["id"], "car"), indicator = Ref(indicator, "olapIndicator") }));
                }
            }
            return Page(req, values);
        });

        api.MapGet("/v2.1/notifications/events", (HttpRequest req) => Page(req, fleet.List("notificationTypes").Select(NotificationType)));

        api.MapGet("/v2.1/notifications/events/{id}", (string id) =>
            fleet.List("notificationTypes").FirstOrDefault(t => (string)t["id"] == id) is JsonObject t
                ? Json(new { data = NotificationType(t) }) : Error(404, "Not found", $"No notification type {id}."));

        api.MapGet("/v2.1/user/{account:int}/notifications", (int account, HttpRequest req) =>
        {
            var (from, to) = (Date(req, "date_from") ?? DateTime.MinValue, Date(req, "date_to") ?? DateTime.MaxValue);
            lock (fleet)
                return Page(req, fleet.Own("notifications", account).Where(n => fleet.At((string)n["at"]) is var at && at >= from && at <= to)
                    .OrderByDescending(n => fleet.At((string)n["at"])).Select(n => Notification(fleet, n)).ToList());
        });

        api.MapMethods("/v2.1/user/{account:int}/notifications/{id:long}", new[] { "PATCH" }, async (int account, long id, HttpRequest req) =>
        {
            var attributes = (await JsonNode.ParseAsync(req.Body))?["data"]?["attributes"];
            lock (fleet)
            {
                if (fleet.Own("notifications", account).FirstOrDefault(n => (long)n["id"] == id) is not JsonObject n)
                    return Error(404, "Not found", $"No notification {id}.");
                n["status"] = (string)attributes?["status"] ?? "read";
                n["comment"] = (string)attributes?["comment"] ?? (string)n["comment"];
                return Json(new { data = Notification(fleet, n) });
            }
        });

        api.MapGet("/v2.1/user/{account:int}/notifications/statistics/unreadByLevel", (int account) =>
        {
            lock (fleet)
            {
                var levels = fleet.Own("notifications", account).Where(n => (string)n["status"] == "new").Select(n => (int)n["level"]).ToList();
                return Json(new
                {
                    data = Item(account, "unreadByLevel", new { info = levels.Count(l => l < 4), warning = levels.Count(l => l is >= 4 and < 7), emergency = levels.Count(l => l >= 7) })
                });
            }
        });

        api.MapGet("/v2.1/user/{account:int}/notifications/statistics/{from}/{to}", (int account, string from, string to) =>
        {
            DateTime f = Time(from), t = Time(to);
            lock (fleet)
                return Json(new
                {
                    data = fleet.Own("notifications", account).Where(n => fleet.At((string)n["at"]) is var at && at >= f && at <= t)
                        .GroupBy(n => (Day: fleet.At((string)n["at"]).Date, Type: (string)n["type"])).Select(g => Item($"{g.Key.Day:yyyyMMdd}.{g.Key.Type}", "notificationStatistics",
                            new
                            {
                                date = g.Key.Day, level = g.Max(n => (int)n["level"]), @new = g.Count(n => (string)n["status"] == "new"),
                                read = g.Count(n => (string)n["status"] == "read"), archived = g.Count(n => (string)n["status"] == "archived")
                            },
                            new { notificationEvent = Ref(g.Key.Type, "notificationEvent") })).ToList()
                });
        });
    }

    private static IResult Json(object value) => Results.Json(value, Options);

    private static IResult Error(int status, string title, string message, string hint = "") =>
        Results.Json(new { errors = new[] { new { status = status.ToString(), title, message, hint } } }, Options, statusCode: status);

    private static string Id(object id) => Convert.ToString(id is JsonNode n ? n.ToString() : id, Inv);

    private static object Item(object id, string type, object attributes, object relationships = null) => new { id = Id(id), type, attributes, relationships };

    private static object Ref(object id, string type) => new { data = new { id = Id(id), type } };

    private static object Refs(JsonNode ids, string type) => new { data = ids.AsArray().Select(i => new { id = Id(i), type }) };

    /// <summary>A list answer with meta.totalCount, cut by page[offset] and page[limit].</summary>
    private static IResult Page(HttpRequest req, IEnumerable<object> items)
    {
        var all = items.ToList();
        int offset = int.TryParse(req.Query["page[offset]"], out var o) ? o : 0, limit = int.TryParse(req.Query["page[limit]"], out var l) ? l : all.Count;
        return Json(new { meta = new { totalCount = all.Count }, data = all.Skip(offset).Take(limit) });
    }

    private static int[] Ints(string list) =>
        (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(int.Parse).ToArray();

    private static DateTime Time(string value) =>
        DateTime.Parse(Uri.UnescapeDataString(value), Inv, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

    private static DateTime? Date(HttpRequest req, string name) => req.Query[name] is { Count: > 0 } v ? Time(v) : null;

    private static string[] Names(HttpRequest req) => req.Query["types"].SelectMany(v => v.Split(',', StringSplitOptions.RemoveEmptyEntries)).ToArray();

    private static bool Wanted(string[] types, string type) => types.Length == 0 || types.Contains(type, StringComparer.OrdinalIgnoreCase);

    private static string Sign(byte[] key, object payload)
    {
        var head = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(new { alg = "HS256", typ = "JWT" })) + "." + Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(payload));
        return head + "." + Base64Url.EncodeToString(HMACSHA256.HashData(key, Encoding.ASCII.GetBytes(head)));
    }

    /// <summary>The account id of a token with a good signature that has not expired, else null.</summary>
    private static int? Verify(byte[] key, string token)
    {
        var parts = token.Trim().Split('.');
        if (parts.Length != 3 || !Base64Url.IsValid(parts[2]))
            return null;
        var expected = HMACSHA256.HashData(key, Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]));
        if (!CryptographicOperations.FixedTimeEquals(expected, Base64Url.DecodeFromChars(parts[2])))
            return null;
        var payload = JsonNode.Parse(Base64Url.DecodeFromChars(parts[1]));
        return (long)payload["exp"] > DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? (int)payload["accountId"] : null;
    }

    private static DateTime PeriodStart(string type, DateTime t) => type switch
    {
        "day" => t.Date,
        "week" => t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7)),
        "month" => new DateTime(t.Year, t.Month, 1, 0, 0, 0, DateTimeKind.Utc),
        "quarter" => new DateTime(t.Year, (t.Month - 1) / 3 * 3 + 1, 1, 0, 0, 0, DateTimeKind.Utc),
        _ => new DateTime(t.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc)
    };

    private static DateTime PeriodEnd(string type, DateTime start) => type switch
    {
        "day" => start.AddDays(1), "week" => start.AddDays(7), "month" => start.AddMonths(1), "quarter" => start.AddMonths(3), _ => start.AddYears(1)
    };

    /// <summary>The OLAP indicators the dashboards ask for (ids as in the app's OlapIndicators); null for any other.</summary>
    private static double? Indicator(Totals t, int id) => id switch
    {
        1 => t.Mileage, 2 => t.Per100(t.Consumption), 3 => t.PerHour(t.Consumption, t.WorkingSeconds), 4 => t.Filling, 5 => t.Drain,
        6 => t.MovementSeconds, 7 => t.Per100(t.MovementFuel), 8 => t.PerHour(t.MovementFuel, t.MovementSeconds), 9 => t.IdleFuel,
        10 => t.WorkingSeconds, 11 or 13 => t.Consumption, 12 => t.MovementFuel, 14 => t.IdleSeconds, _ => null
    };

    private static object Aggregated(Fleet fleet, JsonObject car, DateTime from, DateTime to)
    {
        var t = fleet.Sum(car, from, to);
        return Item(car["id"], "carAggregated", new
        {
            dateFrom = from, dateTo = to, mileage = t.Mileage, maxSpeed = t.MaxSpeed, averageSpeed = Math.Round(t.AverageSpeed, 1), fuelConsumption = t.Consumption
        }, new { car = Ref(car["id"], "car") });
    }

    /// <summary>A car with a "battery" (nominal volts) also reports sensor 79: charging while the ignition is on.</summary>
    private static object[] Sensors(Point p, JsonObject car) =>
        new object[] { new { id = 1, value = p.Ignition ? 1.0 : 0.0 }, new { id = 2, value = p.Fuel }, new { id = 3, value = p.Odometer } }
            .Concat(car["battery"] is { } volts ? new object[] { new { id = 79, value = Math.Round((double)volts * (p.Ignition ? 1.17 : 1.05), 1) } } : []).ToArray();

    /// <summary>The car's state from its latest point; a car still reporting was last heard now.</summary>
    private static object State(Fleet fleet, JsonObject car)
    {
        if (car == null || fleet.Track(car).LastOrDefault() is not Point p)
            return null;
        var heard = car["offlineFrom"] == null ? DateTime.UtcNow : p.Time;
        return Item(car["id"], "carState", new
        {
            lon = p.Lon, lat = p.Lat, velocity = p.Velocity, lattestConnectionTime = heard, lattestGpsDate = p.Time, direction = p.Direction, sensors = Sensors(p, car)
        }, new { car = Ref(car["id"], "car") });
    }

    private record CarEvent(string Type, DateTime Begin, DateTime End, Point From, Point To, object Extra);

    /// <summary>Motion, idle and stop runs from the track plus the file's events of the car, all in the range.</summary>
    private static IEnumerable<CarEvent> Events(Fleet fleet, JsonObject car, List<Point> track, DateTime from, DateTime to)
    {
        // A run's race counts from the point before it: a point's odometer already holds the minute driven to reach it.
        double Start(Segment s) => (track.LastOrDefault(p => p.Time < s.Begin.Time) ?? s.Begin).Odometer;
        var runs = fleet.Segments(track, from, to, car["offlineFrom"] == null).Select(s => new CarEvent(s.Type, s.Start, s.End, s.Begin, s.EndPoint, new
        {
            race = Math.Round(s.EndPoint.Odometer - Start(s), 2), maxSpeed = track.Where(p => p.Time >= s.Begin.Time && p.Time < s.End).Select(p => p.Velocity).DefaultIfEmpty(0).Max(),
            beginOdometerValue = Start(s), endOdometerValue = s.EndPoint.Odometer
        }));
        var listed = fleet.List("events").Where(e => (int)e["car"] == (int)car["id"]).Select(e =>
        {
            var begin = fleet.At((string)e["at"]);
            var end = begin.AddMinutes((int?)e["minutes"] ?? 0);
            Point At(DateTime t) => track.LastOrDefault(p => p.Time <= t);
            return new CarEvent((string)e["type"], begin, end, At(begin), At(end), new
            {
                maxSpeed = (double?)e["maxSpeed"], speedLimit = (double?)e["speedLimit"],
                refilledVolume = (string)e["type"] == "fueling" ? (double?)fleet.Volume(e) : null, drainVolume = (string)e["type"] == "drain" ? (double?)fleet.Volume(e) : null
            });
        }).Where(e => e.Begin <= to && e.End >= from && e.Begin <= DateTime.UtcNow);
        return runs.Concat(listed).OrderBy(e => e.Begin).ToList();
    }

    private static object Driver(Fleet fleet, JsonObject d) => Item(d["id"], "driver", new
    {
        fio = new { firstName = (string)d["firstName"], lastName = (string)d["lastName"], patronymic = (string)d["patronymic"] },
        snils = (string)d["snils"], inn = (string)d["inn"],
        licence = new
        {
            drivingLicence = (string)d["licence"], drivingLicenceCategory = (string)d["category"],
            drivingLicenceIssueDate = fleet.At((string)d["licenceIssued"]), drivingLicenceExpireDate = fleet.At((string)d["licenceExpires"])
        }
    });

    private static object Phone(JsonNode p) => Item(p["id"], "driverPhone", new { phone = (string)p["phone"], isPrimary = (bool)p["isPrimary"], spamable = (bool)p["spamable"] });

    private static object NotificationType(JsonObject t) =>
        Item(t["id"], "notificationEvent", new { name = (string)t["name"], level = (int)t["level"], messageText = (string)t["messageText"] });

    /// <summary>A notification whose message links the car (card, map, that day's history) and the driver, as the app's action links.</summary>
    private static object Notification(Fleet fleet, JsonObject n)
    {
        var at = fleet.At((string)n["at"]);
        var message = new StringBuilder(WebUtility.HtmlEncode((string)n["text"]));
        var place = n["place"] is JsonNode i ? fleet.List("places").ElementAt((int)i) : null;
        if (n["car"] is JsonNode car && fleet.Find("cars", (int)n["account"], (int)car) is JsonObject c)
        {
            message.Append(Inv, $" <a action=\"show_car\" car_id=\"{car}\">{c["regNumber"]}</a>");
            if (place != null)
                message.Append(Inv, $" <a action=\"show_car_on_map\" car_id=\"{car}\" data-lon=\"{(double)place["lon"]}\" data-lat=\"{(double)place["lat"]}\">{WebUtility.HtmlEncode((string)place["name"])}</a>");
            message.Append(Inv, $" <a action=\"show_history\" car_id=\"{car}\" date_from=\"{at:dd-MM-yyyy}\" date_to=\"{at:dd-MM-yyyy}\">History</a>");
        }
        if (n["driver"] is JsonNode driver && fleet.Find("drivers", (int)n["account"], (int)driver) is JsonObject d)
            message.Append($" <a action=\"show_driver\" driver_id=\"{driver}\">{d["lastName"]} {d["firstName"]}</a>");
        var type = fleet.List("notificationTypes").First(t => (string)t["id"] == (string)n["type"]);
        return Item(n["id"], "notification", new
        {
            title = (string)type["name"], message = message.ToString(), comment = (string)n["comment"], level = (int)n["level"], status = (string)n["status"],
            longitude = (double?)place?["lon"], latitude = (double?)place?["lat"], recordDate = at, dateOfCreation = at
        }, new { notificationEvent = Ref(n["type"], "notificationEvent") });
    }
}
