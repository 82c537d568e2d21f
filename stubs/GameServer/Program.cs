// Stand-in for the game's faucet (rewards-api) and sanity-check servers: HTTPS on loopback, state in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

const string Secret = "g4tch4-f4uc3t-s1gn", Blacklisted = "ERROR_USER_BLACKLISTED";
const int MaxTickets = 5;
var opt = new Dictionary<string, string> { ["port"] = "8443", ["lock-seconds"] = "3600", ["version"] = "1.3", ["link"] = "", ["blacklist"] = "",
    ["cert"] = Path.Combine(AppContext.BaseDirectory, "server.pem"), ["key"] = Path.Combine(AppContext.BaseDirectory, "server.key") };
bool maintenance = false;
for (int i = 0; i < args.Length; i++)
{
    string a = args[i].TrimStart('-');
    if (a == "maintenance") maintenance = true;
    else if (opt.ContainsKey(a) && i + 1 < args.Length) opt[a] = args[++i];
    else { Console.Error.WriteLine("unknown or incomplete option " + args[i]); return 2; }
}
int port = int.Parse(opt["port"]), lockSeconds = int.Parse(opt["lock-seconds"]);
var blacklist = new HashSet<string>(opt["blacklist"].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries), StringComparer.OrdinalIgnoreCase);

using var pem = X509Certificate2.CreateFromPemFile(opt["cert"], opt["key"]);
var cert = X509CertificateLoader.LoadPkcs12(pem.Export(X509ContentType.Pkcs12), null);

var users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
var devices = new Dictionary<string, Device>();
object gate = new object();

string Md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
string RefCode(string email) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(email.ToLowerInvariant())))[..8];
User GetUser(string email)
{
    if (!users.TryGetValue(email, out var u)) users[email] = u = new User { Email = email, RefCode = RefCode(email) };
    if (u.Day != DateTime.UtcNow.Date) { u.Day = DateTime.UtcNow.Date; u.Today = 0; u.RefToday = 0; }
    return u;
}
Device GetDevice(string id)
{
    if (!devices.TryGetValue(id ?? "", out var d)) devices[id ?? ""] = d = new Device { Tickets = MaxTickets };
    if (d.Tickets == 0 && DateTime.UtcNow >= d.LockEnd) d.Tickets = MaxTickets;
    return d;
}
Dictionary<string, string> DeviceInfo(User u, Device d) => new()
{
    ["ref_code"] = u.RefCode, ["fb_link"] = "https://fb.example/invite/" + u.RefCode,
    ["tickets_remaining_device"] = d.Tickets.ToString(CultureInfo.InvariantCulture),
    ["time_remaining_device"] = (d.Tickets > 0 ? 0 : (int)Math.Ceiling(Math.Max(0, (d.LockEnd - DateTime.UtcNow).TotalSeconds))).ToString(CultureInfo.InvariantCulture),
};
string Mask(string email)
{
    int at = email.IndexOf('@');
    string name = at < 0 ? email : email[..at];
    return name[..Math.Min(2, name.Length)] + "XXXXXXXXXX@" + (at < 0 ? "" : email[(at + 1)..]);
}

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
builder.Logging.ClearProviders().AddConsole().SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, l => l.UseHttps(cert)));
var app = builder.Build();
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("listening on " + port));

app.MapGet("/faas/CheckUser", (HttpRequest r) =>
{
    var q = r.Query;
    string user = q["user"], dev = q["device_id"], refc = q["ref"];
    if (string.IsNullOrEmpty(user) || Md5("user" + user + "device_id" + dev + "timestamp" + q["timestamp"] + Secret) != q["signature"]) return Results.StatusCode(403);
    lock (gate)
    {
        var u = GetUser(user);
        if (u.Referrer == null && !string.IsNullOrEmpty(refc))
            u.Referrer = users.Values.FirstOrDefault(o => o != u && o.RefCode.Equals(refc, StringComparison.OrdinalIgnoreCase));
        var reply = DeviceInfo(u, GetDevice(dev));
        bool black = blacklist.Contains(user);
        reply["error_message"] = black ? Blacklisted : "";
        reply["blacklist"] = black ? "1" : "0";
        return Results.Json(reply);
    }
});

app.MapPost("/faas/Payment", async (HttpRequest r) =>
{
    var f = r.HasFormContentType ? await r.ReadFormAsync() : FormCollection.Empty;
    string user = f["user"], amount = f["amount"], dev = f["device_id"];
    if (string.IsNullOrEmpty(user) || Md5("user" + user + "amount" + amount + "device_id" + dev + "unique_id" + f["unique_id"] + Secret) != f["signature"]) return Results.StatusCode(403);
    double.TryParse(amount, NumberStyles.Float, CultureInfo.InvariantCulture, out double sat);
    lock (gate)
    {
        var u = GetUser(user);
        var d = GetDevice(dev);
        var reply = DeviceInfo(u, d);
        if (blacklist.Contains(user)) { reply["success"] = "0"; reply["blacklist"] = "1"; reply["error_message"] = Blacklisted; }
        else if (d.Tickets == 0) { reply["success"] = "0"; reply["blacklist"] = "0"; reply["error_message"] = "ERROR_NO_TICKETS"; }
        else
        {
            if (--d.Tickets == 0) d.LockEnd = DateTime.UtcNow.AddSeconds(lockSeconds);
            u.Today += sat; u.AllTime += sat;
            if (u.Referrer != null) { var rf = GetUser(u.Referrer.Email); rf.RefToday += sat / 10; rf.RefAllTime += sat / 10; }
            reply = DeviceInfo(u, d);
            reply["success"] = "1"; reply["error_message"] = ""; reply["status"] = "OK"; reply["blacklist"] = "0";
        }
        return Results.Json(reply);
    }
});

app.MapGet("/faas/Rankings", (HttpRequest r) =>
{
    var q = r.Query;
    string user = q["user"];
    if (string.IsNullOrEmpty(user) || Md5("user" + user + "timestamp" + q["timestamp"] + Secret) != q["signature"]) return Results.StatusCode(403);
    lock (gate)
    {
        var u = GetUser(user);
        var ranked = users.Values.OrderByDescending(o => o.AllTime).ToList();
        int idx = ranked.IndexOf(u), start = Math.Max(0, Math.Min(idx - 5, ranked.Count - 10));
        var near = ranked.Skip(start).Take(10).Select((o, i) => new { position = start + i + 1, username = Mask(o.Email), amount = (int)o.AllTime });
        return Results.Json(new
        {
            near_players = near, player_position = idx + 1, earned_today = (int)u.Today, earned_all_time = (int)u.AllTime,
            earned_by_referrals_today = (int)u.RefToday, earned_by_referrals_all_time = (int)u.RefAllTime,
        });
    }
});

int[] prizes = { 10, 20, 50, 100, 250, 500, 1000, 5000 };
double[] chances = { 0.30, 0.25, 0.20, 0.12, 0.07, 0.04, 0.015, 0.005 };
app.MapGet("/faas/RandomValues", () => Results.Json(new
{
    success = 1, error_message = "", name = "default", type = "gatcha", currency = "SAT",
    values = prizes.Select((p, i) => new { p = chances[i], v = p.ToString(CultureInfo.InvariantCulture), r = p }),
}));

app.MapGet("/sanitycheck_status/{game}", (string game) => maintenance ? "0" : "1");
app.MapGet("/sanitycheck_version/{game}", (string game) => opt["version"]);
app.MapGet("/sanitycheck_link/{game}", (string game) => opt["link"]);

app.Run();
return 0;

class User { public string Email, RefCode; public User Referrer; public DateTime Day; public double Today, AllTime, RefToday, RefAllTime; }
class Device { public int Tickets; public DateTime LockEnd; }
