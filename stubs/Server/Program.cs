// Stand-in for the game's server and the GeoIP service it asks first: a small program bound to
// 127.0.0.1 that the client reaches through the HTTP_PROXY setting, so that the addresses in the
// client's code stay as written and nothing leaves this machine.
var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();
string port = Environment.GetEnvironmentVariable("SERVER_PORT") ?? "18080";
app.Urls.Add("http://127.0.0.1:" + port);

// GeoIP: the region comes from the setting GEOIP_CONTINENT (default NA), so a run can choose it.
app.MapGet("/geoip", () =>
{
    string continent = Environment.GetEnvironmentVariable("GEOIP_CONTINENT") ?? "NA";
    return Results.Json(new
    {
        country_code = continent == "AS" ? "KR" : "US",
        continent_code = continent,
        timezone = continent == "AS" ? "Asia/Seoul" : "America/New_York",
    });
});

app.Run();
