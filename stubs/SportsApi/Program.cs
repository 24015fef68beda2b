// Stands in for the app's servers (api, auth, users, banners, config, content).
// dotnet run --project stubs/SportsApi -- --urls http://127.0.0.1:5080 --data example/data
string Arg(string name, string fallback) { int i = Array.IndexOf(args, name); return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback; }
var app = SportsApi.SportsApiServer.Start(Arg("--data", "example/data"), Arg("--urls", "http://127.0.0.1:5080"));
Console.WriteLine($"SportsApi listening on {SportsApi.SportsApiServer.BaseUrl(app)}");
app.WaitForShutdown();
