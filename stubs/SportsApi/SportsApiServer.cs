// Stands in for the app's servers (api, auth, users, banners, config, content): one ASP.NET Core
// service on loopback that answers the paths the app asks for. At start it reads a data folder of
// JSON files (one list of records per kind: sports, books, teams, games, odds, props, picks,
// futures, splits, trends, plays, players, gamelogs, parlay, powerline, creatives, posts) and each
// endpoint computes its answer from that data, plus the users registered while it runs.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SportsApi;

public static class SportsApiServer
{
    /// <summary>Config and banner documents served as they stand in the data folder (404 when absent).</summary>
    static readonly string[] Documents = { "odds-compare.json", "SAOAndroidBanner.json", "homepage-banner.json", "tv-homepage-banner.json", "mobile-gib.json" };

    /// <summary>Starts the service on <paramref name="url"/> (loopback only; port 0 picks a free port) with the data in <paramref name="dataDir"/>.</summary>
    public static WebApplication Start(string dataDir, string url = "http://127.0.0.1:0")
    {
        var uri = new Uri(url);
        if (!uri.IsLoopback) throw new ArgumentException("SportsApi binds to loopback only: " + url);
        var db = new Store(dataDir);
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(url);
        var app = builder.Build();
        Map(app, db);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    /// <summary>The address the started service listens on, e.g. http://127.0.0.1:5080.</summary>
    public static string BaseUrl(WebApplication app) =>
        app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');

    static IResult J(JToken t, int status = 200) => Results.Content(t.ToString(Formatting.None), "application/json", Encoding.UTF8, status);
    static IResult Error(string message, int status) => J(new JObject { ["error"] = message, ["status"] = status }, status);
    static string Q(HttpRequest r, string name) => r.Query.TryGetValue(name, out var v) && v.Count > 0 ? v[0] : null;
    static bool Flag(HttpRequest r, string name, bool fallback) => Q(r, name) is string v ? v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase) : fallback;
    static async Task<JObject> Body(HttpRequest r)
    {
        var text = await new StreamReader(r.Body).ReadToEndAsync();
        try { return JObject.Parse(string.IsNullOrWhiteSpace(text) ? "{}" : text); } catch (JsonException) { return null; }
    }

    static void Map(WebApplication app, Store db)
    {
        app.Use((context, next) => { db.Refresh(); return next(context); });
        // api: scores, odds, props, picks, futures, teams, matchups, players, ParlayIQ
        app.MapGet("/sports", () => J(db.SportsList()));
        app.MapGet("/books", () => J(new JObject { ["status"] = 200, ["data"] = new JArray(db.Books()) }));
        app.MapGet("/sports/{sport}/extended", (string sport, HttpRequest r) => J(db.Scores(db.ScoresOf(sport, Q(r, "date") ?? db.TodayKey))));
        app.MapGet("/events", (HttpRequest r) => J(db.Scores(db.Favorites(r.Query, Q(r, "date") is "all" ? null : Q(r, "date") ?? db.TodayKey))));
        app.MapGet("/events/{sport}/{teams}", (string sport, string teams) => db.Matchup(sport, teams) is JObject m ? J(m) : Error("no matchup", 404));
        app.MapGet("/sports/{sport}/futures", (string sport) => J(db.Futures(sport)));
        app.MapGet("/sports/{sport}/props", (string sport, HttpRequest r) => J(db.PropsOfSport(sport, Q(r, "date") ?? db.TodayKey)));
        app.MapGet("/props", (HttpRequest r) => J(new JObject { ["status"] = 200, ["data"] = new JArray(db.FavoriteProps(r.Query)) }));
        app.MapGet("/sports/{sport}/picks", (string sport, HttpRequest r) => J(new JObject { ["data"] = new JArray(db.Picks(sport, Flag(r, "graded", false), Flag(r, "upcoming", true))) }));
        app.MapGet("/sports/{sport}/parlay", (string sport, HttpRequest r) => J(db.Parlay(sport, Q(r, "site") ?? "fanduel")));
        app.MapGet("/sports/{sport}/parlay/{id:long}", (string sport, long id, HttpRequest r) =>
            Q(r, "hash") != Store.Md5($"sao:{sport.ToLowerInvariant()}/{id}") ? Error("invalid hash", 403)
            : db.ParlayForGame(sport, id, Q(r, "site") ?? "fanduel", Q(r, "linked")) is JObject p ? J(p) : Error("no game", 404));
        app.MapGet("/teams/{sport}", (string sport) => J(db.TeamsOf(sport)));
        app.MapGet("/teams/{sport}/{slug}", (string sport, string slug) => db.TeamPage(sport, slug) is JObject t ? J(t) : Error("no team", 404));
        app.MapGet("/players/{id:long}", (long id) => db.Profile(id) is JObject p ? J(p) : Error("no player", 404));
        app.MapGet("/players/{id:long}/props", (long id) => J(new JObject { ["status"] = 200, ["data"] = new JObject { ["props"] = db.PlayerProps(id) } }));
        app.MapGet("/gamelogs/{sport}/{xmlId}", (string sport, string xmlId) => J(new JArray(db.GameLogs(sport, xmlId))));
        app.MapGet("/prod/market-comparison", (HttpRequest r) => db.MarketComparison(Q(r, "event"), Q(r, "market"), Q(r, "filter")) is JObject m ? J(m) : Error("no market", 404));
        // content and banners
        app.MapGet("/creatives/{id}", (string id) => db.Record("creatives", "id", id) is JObject c ? J(c) : Error("no creative", 404));
        app.MapGet("/posts/{slug}", (string slug) => db.Record("posts", "slug", slug) is JObject p ? J(new JObject { ["data"] = p }) : Error("no post", 404));
        foreach (var name in Documents)
            app.MapGet("/" + name, () => File.Exists(Path.Combine(db.Dir, name)) ? Results.Content(File.ReadAllText(Path.Combine(db.Dir, name)), "application/json") : Error("not found", 404));
        // users and auth
        app.MapPost("/users", async (HttpRequest r) => db.Users.Register(await Body(r)) is var (user, error) && error == null ? J(user) : Error(error, 400));
        app.MapGet("/users/{id:long}", (long id) => db.Users.Get(id) is JObject u ? J(u) : Error("no user", 404));
        app.MapPost("/users/{id:long}", async (long id, HttpRequest r) => db.Users.Update(id, await Body(r)) is JObject u ? J(u) : Error("no user", 404));
        app.MapPost("/auth-external", async (HttpRequest r) => db.Users.Login(await Body(r)) is JObject u ? J(u) : Error("invalid username or password", 401));
        app.MapPost("/forgot-password", async (HttpRequest r) => r.HasFormContentType && db.Users.Has((string)(await r.ReadFormAsync())["email"]) ? J(new JObject { ["status"] = 200, ["message"] = "reset link sent" }) : Error("no user with that email", 404));
    }
}

/// <summary>Users registered while the service runs. A registered user owns no product.</summary>
sealed class Users
{
    readonly ConcurrentDictionary<long, (JObject user, string password)> all = new();
    long next = 1000;

    static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? "")));
    static JObject Wrap(JObject user) => new JObject { ["data"] = new JObject { ["results"] = user.DeepClone() } };

    public (JObject, string) Register(JObject body)
    {
        var p = body?["payload"] as JObject ?? body;
        string email = (string)p?["email"], password = (string)p?["password"], repeat = (string)p?["password_repeat"] ?? password;
        string username = (string)p?["username"] ?? email;
        if (string.IsNullOrWhiteSpace(email) || !email.Contains('@')) return (null, "a valid email is required");
        if (string.IsNullOrEmpty(password) || password.Length < 6) return (null, "password must have at least 6 characters");
        if (password != repeat) return (null, "passwords do not match");
        lock (all)
        {
            if (all.Values.Any(u => Same(u.user, "email", email) || Same(u.user, "username", username))) return (null, "email or username already registered");
            var id = ++next;
            var user = new JObject
            {
                ["id"] = id, ["username"] = username, ["email"] = email, ["name"] = "",
                ["source_id"] = p["source_id"], ["created_at"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                ["metadata"] = null, ["incentive_products"] = new JArray()
            };
            all[id] = (user, Hash(password));
            return (Wrap(user), null);
        }
    }

    static bool Same(JObject u, string field, string value) => string.Equals((string)u[field], value, StringComparison.OrdinalIgnoreCase);

    public JObject Get(long id) => all.TryGetValue(id, out var u) ? Wrap(u.user) : null;
    public bool Has(string email) => email != null && all.Values.Any(u => Same(u.user, "email", email));

    public JObject Update(long id, JObject body)
    {
        if (body == null || !all.TryGetValue(id, out var u)) return null;
        lock (all)
        {
            foreach (var prop in body.Properties())
            {
                var key = prop.Name.ToLowerInvariant();
                if (key == "name") u.user["name"] = prop.Value;
                else if (key == "meta" || key == "metadata") u.user["metadata"] = prop.Value.Type == JTokenType.String ? prop.Value : prop.Value.ToString(Formatting.None);
            }
        }
        return Wrap(u.user);
    }

    public JObject Login(JObject body)
    {
        string name = (string)body?["username"] ?? (string)body?["email"], hash = Hash((string)body?["password"]);
        if (name == null) return null;
        var match = all.Values.FirstOrDefault(u => (Same(u.user, "email", name) || Same(u.user, "username", name)) && u.password == hash);
        return match.user == null ? null : Wrap(match.user);
    }
}
