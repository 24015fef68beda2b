// The data set of the servers' replacement: read from a folder of JSON files at start, and the
// computations that turn its records into the answers the app's models expect.
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace SportsApi;

sealed class Store
{
    static readonly string[] Lines = { "moneyline", "spread", "total" };
    Dictionary<string, JArray> kinds = new(StringComparer.OrdinalIgnoreCase);
    DateTime stamp;
    public readonly string Dir;
    public readonly Users Users = new();
    /// <summary>The app's "today": the UTC date ten hours back, as the app computes it.</summary>
    public readonly DateTime Today = DateTime.UtcNow.AddHours(-10).Date;
    public string TodayKey => Today.ToString("yyyy-MM-dd");

    public Store(string dir)
    {
        Dir = Path.GetFullPath(dir);
        if (!Directory.Exists(Dir)) throw new DirectoryNotFoundException("SportsApi data folder: " + Dir);
        Refresh();
    }

    /// <summary>Reads the data folder again when a file in it changed since it was read (a live score edited in games.json reaches the next request).</summary>
    public void Refresh()
    {
        lock (Dir)
        {
            var files = Directory.GetFiles(Dir, "*.json");
            var last = files.Select(File.GetLastWriteTimeUtc).DefaultIfEmpty().Max();
            if (last == stamp) return;
            var read = new Dictionary<string, JArray>(StringComparer.OrdinalIgnoreCase);
            foreach (var file in files)
                if (JToken.Parse(File.ReadAllText(file)) is JArray list) read[Path.GetFileNameWithoutExtension(file)] = list;
            Dated(read.TryGetValue("games", out var games) ? games : new JArray());
            (kinds, stamp) = (read, last);
        }
    }

    void Dated(JArray games)
    {
        foreach (JObject g in games)
        {
            // "day": offset from today (0 today, -1 yesterday, 1 tomorrow) and "time": UTC start, turned into dates here.
            if (g["day"] is JValue d && d.Type == JTokenType.Integer)
            {
                var day = Today.AddDays((int)d);
                g["_day"] = day.ToString("yyyy-MM-dd");
                g["date"] = Unix(day + TimeSpan.Parse((string)g["time"] ?? "18:00"));
                if (g["state"] == null) g["state"] = (int)d < 0 ? "postgame" : "pregame";
            }
            else g["_day"] = DateTimeOffset.FromUnixTimeSeconds((long)g["date"]).UtcDateTime.AddHours(-10).ToString("yyyy-MM-dd");
        }
    }

    public JArray this[string kind] => kinds.TryGetValue(kind, out var list) ? list : new JArray();
    public static long Unix(DateTime utc) => new DateTimeOffset(DateTime.SpecifyKind(utc, DateTimeKind.Utc)).ToUnixTimeSeconds();
    public static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
    static bool Eq(JToken t, string s) => t != null && string.Equals(t.ToString(), s, StringComparison.OrdinalIgnoreCase);
    static bool Of(JToken record, JToken game) => Eq(record["game"], (string)game["id"]);
    static JObject Copy(JToken t, params string[] drop) { var o = (JObject)t.DeepClone(); foreach (var k in drop) o.Remove(k); return o; }
    /// <summary>Team paths and matchups name teams as the app's FormatTeamPath does: lower case, words joined by '-', other marks dropped.</summary>
    public static string Slug(string s) => string.Join("-", new string((s ?? "").ToLowerInvariant().Where(c => char.IsLetterOrDigit(c) || c == ' ' || c == '-').ToArray()).Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries));
    static List<string> Ids(IQueryCollection q, string name) =>
        q.TryGetValue(name, out var v) ? v.SelectMany(x => (x ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)).ToList() : null;

    public JObject Record(string kind, string field, string value) => this[kind].FirstOrDefault(r => Eq(r[field], value)) is JToken r ? Copy(r) : null;
    JObject Sport(string hashtagOrId) => (JObject)this["sports"].FirstOrDefault(s => Eq(s["hashtag"], hashtagOrId) || Eq(s["id"], hashtagOrId));
    string SportTag(string hashtagOrId) => ((string)Sport(hashtagOrId)?["hashtag"] ?? hashtagOrId)?.ToLowerInvariant();

    // books: ordered by "order"; comparisons and book dictionaries are keyed by the book's name in lower case
    // a sport's "season_day" is its season's first day, relative to today
    public JObject SportsList() => new() { ["status"] = 200, ["data"] = new JArray(this["sports"].Select(s => { var c = Copy(s, "season_day"); c["date"] = Today.AddDays((int?)s["season_day"] ?? 0).ToString("yyyy-MM-dd"); return c; })) };
    public JObject TeamsOf(string sport) => new() { ["data"] = new JArray(this["teams"].Where(t => Eq(t["sport"], SportTag(sport))).Select(t => Team(SportTag(sport), (string)t["key"]))) };
    public IEnumerable<JObject> Books() => this["books"].OrderBy(b => (long?)b["order"] ?? 99).Select(b => Copy(b));
    static string BookKey(JToken b) => ((string)b["name"]).ToLowerInvariant();
    JObject BookDict() => new(Books().Select(b => new JProperty(BookKey(b), b)));
    int BookRank(JToken key) => Books().Select(BookKey).ToList().IndexOf(((string)key ?? "").ToLowerInvariant()) is var i && i < 0 ? 99 : i;

    // teams
    JToken TeamRecord(string sport, string key) => this["teams"].FirstOrDefault(t => Eq(t["sport"], sport) && Eq(t["key"], key));
    JObject Team(string sport, string key, JToken game = null, string side = null)
    {
        var t = TeamRecord(sport, key) is JToken r ? Copy(r, "sport", "id") : new JObject { ["key"] = key, ["hashtag"] = key };
        if (game != null) { t["score"] = game["score"]?[side]; t["rotation"] = game["rotation"]?[side]; }
        return t;
    }

    // games
    public IEnumerable<JObject> GamesOf(string sport, string day) =>
        this["games"].Cast<JObject>().Where(g => (sport == null || Eq(g["sport"], SportTag(sport))) && (day == null || Eq(g["_day"], day)));
    string Label(JToken g) => (string)g["name"] ?? $"{g["away"]} @ {g["home"]}";
    /// <summary>The scores page's games: NFL and NCAAF (ids 1, 7) by the week of their season that holds the day, as the app pages them; other sports by the day.</summary>
    public IEnumerable<JObject> ScoresOf(string sport, string day)
    {
        if (Sport(sport) is not JObject s || (long)s["id"] is not (1 or 7)) return GamesOf(sport, day);
        var start = Today.AddDays((int?)s["season_day"] ?? 0);
        int Week(string d) => (int)Math.Floor((DateTime.Parse(d) - start).TotalDays / 7);
        return GamesOf(sport, null).Where(g => Week((string)g["_day"]) == Week(day));
    }
    JObject GameRecord(long id) => this["games"].Cast<JObject>().FirstOrDefault(g => (long)g["id"] == id);

    public JObject Scores(IEnumerable<JObject> games) => new()
    {
        ["status"] = 200,
        ["data"] = new JArray(games.OrderBy(g => (long)g["date"]).ThenBy(g => (long?)g["rotation"]?["home"]).Select(g => Game(g)))
    };

    public JObject Game(JObject g, bool full = true)
    {
        string sport = (string)g["sport"], state = (string)g["state"];
        var o = new JObject
        {
            ["id"] = g["id"], ["sport"] = sport, ["state"] = state, ["status"] = g["status"] ?? new JObject { ["state"] = state },
            ["date"] = g["date"], ["progress"] = g["progress"] ?? (state == "postgame" ? 1 : 0), ["channel"] = g["channel"],
            ["away"] = Team(sport, (string)g["away"], g, "away"), ["home"] = Team(sport, (string)g["home"], g, "home"),
        };
        if (!full) return o;
        var odds = Odds(g);
        o["odds"] = odds;
        o["favorite"] = (odds["current"] as JObject)?["spread"]?["favorite"];
        var plays = this["plays"].Where(p => Of(p, g)).Select(p => Copy(p, "game")).ToList();
        if (plays.Count > 0) o["possessions"] = new JArray(plays);
        o["boxscore"] = g["boxscore"];
        return o;
    }

    /// <summary>The game's lines: per set (open, current, live) and market, the first book's line on top and every book's in "comparison"; splits as "parity".</summary>
    JObject Odds(JObject g)
    {
        var id = (string)g["id"];
        var records = this["odds"].Where(r => Of(r, g)).OrderBy(r => BookRank(r["book"])).ToList();
        JObject Set(string kind)
        {
            var set = new JObject();
            foreach (var line in Lines)
            {
                var quotes = records.Where(r => ((string)r["kind"] ?? "current") == kind && r[line] is JObject).ToList();
                if (quotes.Count == 0) continue;
                var market = Copy(quotes[0][line]);
                market["id"] = $"{g["sport"]}.{id}.{line}";
                market["stat"] = line;
                market["comparison"] = new JObject(quotes.Select(q => new JProperty(((string)q["book"]).ToLowerInvariant(), Favored(Copy(q[line]), line))));
                if (kind == "current" && this["splits"].FirstOrDefault(s => Of(s, g) && Eq(s["market"], line)) is JToken split)
                    market["parity"] = Copy(split, "game", "market");
                set[line] = Favored(market, line);
            }
            return set.Count > 0 ? set : null;
        }
        var current = Set("current");
        // movements: the game's line history, each record's "hours" from the start stamped as the "date" of its markets; none given, none sent
        var moves = this["movements"].Where(m => Of(m, g)).OrderBy(m => (double?)m["hours"] ?? 0).Select(m => new JObject(Lines.Where(l => m[l] is JObject).Select(l =>
            { var x = Favored(Copy(m[l]), l); x["date"] = (long)g["date"] + (long)(((double?)m["hours"] ?? 0) * 3600); return new JProperty(l, x); }))).ToList();
        return new JObject
        {
            ["movements"] = moves.Count > 0 ? new JArray(moves) : null,
            ["open"] = Set("open"), ["current"] = current, ["live"] = (string)g["state"] == "live" ? Set("live") ?? current : null,
            ["player props"] = new JArray(this["props"].Where(p => Of(p, g)).Select(p => Prop(p, g))),
            // gameprops: a game's markets that no player holds: a team's (with "team") or the whole game's, each with its "description"
            ["team props"] = new JArray(this["gameprops"].Where(p => Of(p, g) && p["team"] != null).Select(p => Prop(p, g))),
            ["game props"] = new JArray(this["gameprops"].Where(p => Of(p, g) && p["team"] == null).Select(p => Prop(p, g))),
        };
    }

    static JObject Favored(JObject m, string line)
    {
        if (line == "moneyline" && m["favorite"] == null && m["home"] != null && m["away"] != null)
            m["favorite"] = (long)m["home"] <= (long)m["away"] ? "home" : "away";
        return m;
    }

    // props: one record per game, player and stat, with each book's line
    JToken Player(JToken id) => this["players"].FirstOrDefault(p => Eq(p["id"], (string)id));
    JObject PlayerObject(JToken p, string sport) => new()
    {
        ["id"] = p["id"], ["xid"] = p["id"], ["xml_id"] = p["xml_id"], ["first_name"] = p["first_name"], ["last_name"] = p["last_name"],
        ["hand"] = p["hand"], ["team"] = Team(sport, (string)p["team"]),
    };

    /// <summary>A prop's id: sport.game.player.stat (the sport first, as the app reads it back).</summary>
    static string PropId(JToken p, JObject g) => $"{g["sport"]}.{g["id"]}.{p["player"] ?? p["team"]}.{Slug((string)p["stat"])}";
    JObject Prop(JToken p, JObject g)
    {
        string sport = (string)g["sport"], stat = (string)p["stat"];
        var player = Player(p["player"]) ?? new JObject { ["id"] = p["player"], ["team"] = p["team"] };
        var books = ((JObject)p["books"] ?? new JObject()).Properties().OrderBy(b => BookRank(b.Name)).ToList();
        var o = new JObject
        {
            ["id"] = PropId(p, g), ["stat"] = stat, ["description"] = p["player"] == null ? p["description"] : stat,
            ["player"] = p["player"] == null ? null : PlayerObject(player, sport), ["team"] = Team(sport, (string)player["team"]), ["game"] = Label(g),
            ["date"] = g["date"], ["start"] = g["date"], ["state"] = g["state"], ["status"] = g["state"],
            ["projection"] = p["projection"], ["current"] = p["current"], ["parity"] = p["parity"],
            ["comparison"] = new JObject(books.Select(b => new JProperty(b.Name.ToLowerInvariant(), b.Value.DeepClone()))),
        };
        if (books.Count > 0) foreach (var f in ((JObject)books[0].Value).Properties()) o[f.Name] = f.Value.DeepClone();
        if (p["player"] != null) o["side"] = Eq(g["home"], (string)player["team"]) ? "home" : "away"; // the player's team's side of the game
        foreach (var extra in ((JObject)p).Properties().Where(x => o[x.Name] == null && x.Name is not ("game" or "books" or "player"))) o[extra.Name] = extra.Value.DeepClone();
        return o;
    }

    JObject PropOf(JObject g, JToken player, string stat) =>
        this["props"].FirstOrDefault(x => Of(x, g) && Eq(x["player"], (string)player) && Eq(x["stat"], stat)) is JToken p ? Prop(p, g) : null;
    JToken LineOf(JObject g, string stat) => (Game(g)["odds"]["current"] as JObject)?[stat];

    IEnumerable<(JToken prop, JObject game)> PropsWhere(Func<JToken, JObject, bool> keep) =>
        this["props"].Select(p => (p, GameRecord((long)p["game"]))).Where(x => x.Item2 != null && keep(x.p, x.Item2));
    static JObject ByStat(IEnumerable<JObject> props) => new(props.GroupBy(p => (string)p["stat"]).Select(grp => new JProperty(grp.Key, new JArray(grp))));

    public JObject PropsOfSport(string sport, string day) => new()
    {
        ["data"] = new JObject
        {
            ["books"] = BookDict(),
            ["props"] = ByStat(PropsWhere((p, g) => Eq(g["sport"], SportTag(sport)) && Eq(g["_day"], day)).Select(x => Prop(x.prop, x.game))) is { HasValues: true } props ? props : null,
        }
    };

    public JObject PlayerProps(long player) => ByStat(PropsWhere((p, g) => (long)p["player"] == player).OrderByDescending(x => (long)x.game["date"]).Select(x => Prop(x.prop, x.game)));

    // favorites: the user's starred games and the games of their teams ("sport/key"), the starred props (query: sport, all, games, teams, ids)
    public IEnumerable<JObject> Favorites(IQueryCollection q, string day)
    {
        List<string> teams = Ids(q, "teams"), games = Ids(q, "games");
        var all = q.TryGetValue("all", out var a) && (a[0] == "1" || a[0] == "true");
        var sport = all ? null : (string)q["sport"];
        return GamesOf(sport, day).Where(g => (teams == null && games == null)
            || games?.Contains((string)g["id"]) == true || teams?.Any(t => Eq(g["sport"] + "/" + g["away"], t) || Eq(g["sport"] + "/" + g["home"], t)) == true);
    }

    public IEnumerable<JObject> FavoriteProps(IQueryCollection q)
    {
        var ids = Ids(q, "ids") ?? new List<string>();
        var sport = q.TryGetValue("all", out var a) && (a[0] == "1" || a[0] == "true") ? null : SportTag((string)q["sport"]);
        return PropsWhere((p, g) => (sport == null || Eq(g["sport"], sport)) && ids.Contains(PropId(p, g), StringComparer.OrdinalIgnoreCase))
            .OrderBy(x => (long)x.game["date"]).Select(x => Prop(x.prop, x.game));
    }

    // futures: one record per market and team/name, with each book's price (as "over", the way the futures screens read it)
    public JObject Futures(string sport)
    {
        var tag = SportTag(sport);
        var markets = this["futures"].Where(f => Eq(f["sport"], tag)).GroupBy(f => (string)f["market"]).Select(grp => new JProperty(grp.Key, new JArray(grp.Select(f =>
        {
            var prices = ((JObject)f["books"]).Properties().OrderBy(b => BookRank(b.Name)).ToList();
            return new JObject
            {
                ["id"] = $"{tag}.futures.{Slug(grp.Key)}.{Slug((string)(f["team"] ?? f["name"]))}", ["stat"] = "moneyline", ["description"] = grp.Key,
                ["team"] = f["team"] != null ? Team(tag, (string)f["team"]) : new JObject { ["city"] = f["name"] },
                ["over"] = prices.Max(b => (long)b.Value), ["state"] = "pregame", ["status"] = "pregame",
                ["comparison"] = new JObject(prices.Select(b => new JProperty(b.Name.ToLowerInvariant(), new JObject { ["over"] = b.Value }))),
            };
        }).OrderBy(o => Implied((long)o["over"]) * -1))));
        return new JObject { ["data"] = new JObject { ["books"] = BookDict(), ["futures"] = new JObject(markets) } };
    }

    static double Implied(long american) => american < 0 ? -american / (double)(-american + 100) : 100.0 / (american + 100);

    // picks: the experts' picks of the sport; upcoming = games not over yet, graded = picks with a result
    // a futures pick names no "game" but its "sport", and is served with no event (the app lists it under futures)
    public IEnumerable<JObject> Picks(string sport, bool graded, bool upcoming) =>
        this["picks"].Select(p => (p, g: p["game"] == null ? null : GameRecord((long)p["game"])))
            .Where(x => (x.g != null || x.p["game"] == null) && Eq(x.g?["sport"] ?? x.p["sport"], SportTag(sport)) && (graded || x.p["result"] == null || x.p["result"].Type == JTokenType.Null)
                        && (!upcoming || (string)x.g?["state"] != "postgame"))
            .OrderBy(x => (long?)x.g?["date"] ?? 0).Select(x => Pick(x.p, x.g));

    JObject Pick(JToken p, JObject g)
    {
        var stat = (string)p["stat"];
        var sport = (string)(g?["sport"] ?? p["sport"]);
        var market = new JObject { ["id"] = $"{sport}.{g?["id"] ?? "futures"}.{(p["player"] != null ? p["player"] + "." : "")}{Slug(stat)}", ["sport"] = sport, ["event_id"] = g?["id"], ["stat"] = stat };
        var meta = new JObject { ["event"] = g == null ? null : Game(g, false) };
        JToken quote = g != null && Lines.Contains(stat) ? LineOf(g, stat) : null;
        if (p["player"] != null)
        {
            market["player_id"] = p["player"].ToString();
            meta["player"] = PlayerObject(Player(p["player"]) ?? new JObject(), sport);
            quote = g == null ? null : PropOf(g, p["player"], stat);
        }
        market["meta"] = meta;
        market["comparison"] = quote?["comparison"];
        var date = g == null ? Today : DateTimeOffset.FromUnixTimeSeconds((long)g["date"]).UtcDateTime.AddDays(-1);
        var o = Copy(p, "game", "player", "stat", "expert", "book");
        o["user"] = p["expert"]; o["market"] = market; o["sportsbook"] = p["book"];
        o["date"] = date.ToString("yyyy-MM-dd HH:mm:ss"); o["updated"] = o["date"]; o["published"] = Unix(date);
        return o;
    }

    // ParlayIQ: simulated probabilities per game market (parlay.json) against the site's prices
    const long Sims = 10000;
    public JObject Parlay(string sport, string site)
    {
        var scores = Scores(GamesOf(sport, null).Where(g => (string)g["state"] == "pregame" && this["parlay"].Any(x => Of(x, g))));
        foreach (JObject game in scores["data"])
            game["suggestions"] = new JArray(this["parlay"].Where(x => Of(x, game)).Select(x => Suggestion(x, GameRecord((long)game["id"]), site)));
        return scores;
    }

    public JObject Suggestion(JToken rec, JObject game, string site)
    {
        var stat = (string)rec["stat"];
        JToken quote = rec["player"] != null ? PropOf(game, rec["player"], stat) : LineOf(game, stat);
        var price = quote?["comparison"]?[site] ?? quote;
        var o = new JObject { ["id"] = quote?["id"] ?? $"{game["sport"]}.{game["id"]}.{Slug(stat)}", ["stat"] = stat, ["value"] = price?["value"] ?? rec["value"], ["parity"] = rec["probability"] };
        if (quote != null) foreach (var f in new[] { "player", "team", "description", "favorite" }) if (quote[f] != null) o[f] = quote[f].DeepClone();
        if (o["team"]?["key"] is JToken key) o["side"] = Eq(game["home"], (string)key) ? "home" : "away"; // the prop's team's side of the game
        var delta = new JObject();
        var meta = new JObject { ["xid"] = o["id"] }; // the book's market and selection ids, for its add-to-betslip link
        string best = null; double bestEdge = double.MinValue;
        foreach (var side in ((JObject)rec["probability"]).Properties())
        {
            long american = (long?)price?[side.Name] ?? -110;
            o[side.Name] = american;
            meta[side.Name] = $"{o["id"]}.{side.Name}";
            var edge = (double)side.Value - Implied(american);
            delta[side.Name] = (long)Math.Round(edge * 10000);
            if (edge > bestEdge) (best, bestEdge) = (side.Name, edge);
        }
        delta["favorite"] = best;
        o["delta"] = delta;
        o["meta"] = meta;
        return o;
    }

    public JObject ParlayForGame(string sport, long id, string site, string linked)
    {
        var g = GameRecord(id);
        if (g == null || !Eq(g["sport"], SportTag(sport))) return null;
        var all = this["parlay"].Where(x => Of(x, g)).Select(x => Suggestion(x, g, site)).ToList();
        // linked: the chosen legs, "<market id>:<side>" joined by ',' or '|'; the subset is the share of sims where all of them hit
        double share = 1;
        foreach (var leg in Uri.UnescapeDataString(linked ?? "").Split(',', '|').Where(l => l.Contains(':')))
        {
            var (market, side) = (leg[..leg.LastIndexOf(':')], leg[(leg.LastIndexOf(':') + 1)..]);
            if (all.FirstOrDefault(s => Eq(s["id"], market) || Eq(s["stat"], market)) is JObject s && (double?)s["parity"]?[side] is double p) share *= p;
        }
        return new JObject
        {
            ["meta"] = new JObject { ["sims"] = Sims, ["subset"] = (long)Math.Round(Sims * share) },
            ["markets"] = new JObject
            {
                ["current"] = new JArray(all.Where(s => Lines.Contains((string)s["stat"]))),
                ["team props"] = new JArray(all.Where(s => !Lines.Contains((string)s["stat"]) && s["player"] == null)),
                ["player props"] = new JArray(all.Where(s => s["player"] != null)),
            },
            ["sims"] = new JArray(),
        };
    }

    // teams and matchups
    JToken TeamBySlug(string sport, string slug) =>
        this["teams"].FirstOrDefault(t => Eq(t["sport"], sport) && (Slug((string)t["mascot"]) == Slug(slug) || Slug((string)t["city"]) == Slug(slug) || Eq(t["key"], slug)));

    public JObject TeamPage(string sport, string slug)
    {
        var tag = SportTag(sport);
        if (TeamBySlug(tag, slug) is not JToken t) return null;
        var key = (string)t["key"];
        var standings = this["teams"].Where(x => Eq(x["sport"], tag) && Eq(x["conference"], (string)t["conference"]))
            .OrderByDescending(x => (long?)x["records"]?["moneyline"]?["wins"] ?? 0).Select(x => Team(tag, (string)x["key"]));
        var events = this["games"].Cast<JObject>().Where(g => Eq(g["sport"], tag) && (Eq(g["away"], key) || Eq(g["home"], key))).OrderBy(g => (long)g["date"]).Select(g => Game(g, false));
        return new JObject { ["data"] = new JObject { ["team"] = Team(tag, key), ["standings"] = new JArray(standings), ["events"] = new JArray(events) } };
    }

    /// <summary>events/{sport}/{a}-vs-{b}: the two teams' slugs in alphabetical order; the featured game is their next (else latest) meeting.</summary>
    public JObject Matchup(string sport, string teams)
    {
        var tag = SportTag(sport);
        var games = this["games"].Cast<JObject>().Where(g => Eq(g["sport"], tag) && PairSlugs(tag, g).Contains(Slug(teams))).OrderBy(g => (long)g["date"]).ToList();
        var g = games.FirstOrDefault(x => (string)x["state"] != "postgame") ?? games.LastOrDefault();
        if (g == null) return null;
        var pair = new[] { (string)g["away"], (string)g["home"] }.OrderBy(k => (string)TeamRecord(tag, k)?["mascot"]).ToArray();
        var game = Game(g);
        var featured = new JObject
        {
            ["id"] = g["id"], ["away"] = game["away"], ["home"] = game["home"], ["odds"] = game["odds"],
            ["powerline"] = this["powerline"].FirstOrDefault(p => Of(p, g)) is JToken pl ? Copy(pl, "game") : null,
            ["trends"] = new JArray(this["trends"].Where(t => Eq(t["sport"], tag) && pair.Any(k => Eq(t["team"], k))).Select(t =>
            {
                var o = Copy(t, "sport", "team", "opp");
                o["team"] = Team(tag, (string)t["team"]);
                o["opp"] = Team(tag, (string)(t["opp"] ?? pair.First(k => !Eq(t["team"], k))));
                return o;
            })),
        };
        return new JObject { ["data"] = new JObject { ["books"] = new JArray(Books()), ["team"] = Team(tag, pair[0]), ["opp"] = Team(tag, pair[1]), ["featured"] = featured } };
    }

    IEnumerable<string> PairSlugs(string sport, JToken g)
    {
        var names = new[] { (string)g["away"], (string)g["home"] }.Select(k => TeamRecord(sport, k)).Where(t => t != null).ToList();
        if (names.Count < 2) yield break;
        foreach (var field in new[] { "mascot", "city", "key" })
        {
            var two = names.Select(t => Slug((string)t[field])).OrderBy(s => s, StringComparer.Ordinal).ToList();
            yield return $"{two[0]}-vs-{two[1]}";
        }
    }

    // players
    public JObject Profile(long id)
    {
        if (Player(id) is not JToken p) return null;
        var sport = Sport((string)p["sport"]);
        var t = TeamRecord((string)p["sport"], (string)p["team"]);
        var results = Copy(p, "sport", "team", "position");
        results["sport_id"] = sport?["id"];
        results["team_id"] = t?["id"];
        results["active"] = 1;
        results["slug"] = Slug($"{p["first_name"]} {p["last_name"]}");
        results["team"] = t == null ? null : new JObject { ["Id"] = t["id"], ["City"] = t["city"], ["Mascot"] = t["mascot"], ["hashtag"] = t["key"] };
        results["position"] = new JObject { ["name"] = p["position"], ["hashtag"] = p["position"], ["sport_id"] = sport?["id"] };
        return new JObject { ["data"] = new JObject { ["results"] = results } };
    }

    /// <summary>The player's line in each game: the game's date, the teams and the result, with the stats of gamelogs.json.</summary>
    public IEnumerable<JObject> GameLogs(string sport, string xmlId)
    {
        if (this["players"].FirstOrDefault(p => Eq(p["xml_id"], xmlId) && Eq(p["sport"], SportTag(sport))) is not JToken player) return Enumerable.Empty<JObject>();
        return this["gamelogs"].Where(l => Eq(l["player"], (string)player["id"])).Select(l => (l, g: GameRecord((long)l["game"]))).Where(x => x.g != null)
            .OrderByDescending(x => (long)x.g["date"]).Select(x =>
            {
                var home = Eq(x.g["home"], (string)player["team"]);
                long? us = (long?)x.g["score"]?[home ? "home" : "away"], them = (long?)x.g["score"]?[home ? "away" : "home"];
                return new JObject
                {
                    ["_id"] = new JObject
                    {
                        ["game"] = x.g["id"], ["date"] = DateTimeOffset.FromUnixTimeSeconds((long)x.g["date"]).UtcDateTime,
                        ["team"] = player["team"], ["opponent"] = x.g[home ? "away" : "home"], ["home"] = home,
                        ["result"] = us == null || them == null ? null : $"{(us > them ? "W" : us < them ? "L" : "T")} {us}-{them}",
                    },
                    ["stats"] = x.l["stats"],
                };
            });
    }

    /// <summary>market-comparison?event=sport/id&amp;market=stat[&amp;filter=player name]: that market at every book.</summary>
    public JObject MarketComparison(string ev, string market, string filter)
    {
        if (ev == null || !long.TryParse(ev.Split('/').Last(), out var id) || GameRecord(id) is not JObject g) return null;
        var game = Game(g);
        var markets = Lines.Contains(market) ? new[] { game["odds"]["current"]?[market] }.Where(m => m != null)
            : game["odds"]["player props"].Where(p => Eq(p["stat"], market) && (filter == null || $"{p["player"]?["first_name"]} {p["player"]?["last_name"]}".Contains(filter, StringComparison.OrdinalIgnoreCase)));
        return new JObject { ["books"] = BookDict(), ["event"] = game, ["markets"] = new JArray(markets) };
    }
}
