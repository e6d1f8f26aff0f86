// Replacement of the app's API server (written for this project): routes answered from the in-memory Store.
//
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--seed FILE]
// (default seed: seed.json next to Server.dll). Every answer is the app's JResponse:
// { "Status": 1 (Success) | 0 (Failed), "ErrorMessage": string|null, "Result": any|null }, HTTP 200.
// Routes other than /Token and /health need "Authorization: Bearer <token>" (from /Token), else HTTP 401.
//
// Seeded members (chapter 1 "Central Chapter"), phone number / password:
//   u1 Asha Rao   9876543210 / secret1  (UserRole 64 = President)
//   u2 Ben Mills  9876543211 / secret2  (UserRole 2 = Member)
//   u3 Chen Li    9876543212 / secret3  (UserRole 2 = Member)
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Server;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);

string seedPath = Path.GetFullPath(builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
var store = Store.Load(seedPath);
var app = builder.Build();
Console.WriteLine($"Seed: {seedPath} ({store.Users.Count} members)");

// Bearer check for every route but /Token and /health; the signed-in user's id goes to Items["UserId"].
app.Use(async (ctx, next) =>
{
    string path = ctx.Request.Path.Value ?? "";
    if (!path.Equals("/Token", StringComparison.OrdinalIgnoreCase) && !path.Equals("/health", StringComparison.OrdinalIgnoreCase))
    {
        string auth = ctx.Request.Headers.Authorization.ToString();
        string userId = null;
        if (auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            lock (store.Gate) store.Tokens.TryGetValue(auth.Substring(7).Trim(), out userId);
        if (userId == null) { ctx.Response.StatusCode = 401; return; }
        ctx.Items["UserId"] = userId;
    }
    await next();
});

app.MapGet("/health", () => "ok");

app.MapPost("/Token", async (HttpRequest req) =>
{
    var body = await Api.Body<TokenRequest>(req);
    if (string.IsNullOrWhiteSpace(body.PhoneNumber) || string.IsNullOrEmpty(body.Password))
        return Api.Fail("Mobile number and password are required.");
    lock (store.Gate)
    {
        var user = store.Users.FirstOrDefault(u => u.PhoneNumber == body.PhoneNumber.Trim() && u.Password == body.Password);
        if (user == null) return Api.Fail("Invalid mobile number or password.");
        return Api.Ok(new { Token = store.NewToken(user.Id), User = user.Public() });
    }
});

app.MapPost("/User/RegisterDevice", async (HttpContext ctx) =>
{
    var body = await Api.Body<Device>(ctx.Request);
    if (string.IsNullOrWhiteSpace(body.DeviceId)) return Api.Fail("DeviceId is required.");
    body.UserId = Api.UserId(ctx);
    lock (store.Gate)
    {
        store.Devices.RemoveAll(d => d.UserId == body.UserId && d.DeviceId == body.DeviceId);
        store.Devices.Add(body);
    }
    return Api.Ok(body);
});

app.MapDelete("/User/RegisterDevice", (HttpContext ctx) =>
{
    string deviceId = ctx.Request.Query["DeviceId"].ToString();
    string userId = Api.UserId(ctx);
    lock (store.Gate)
    {
        int removed = store.Devices.RemoveAll(d => d.UserId == userId && d.DeviceId == deviceId);
        return removed > 0 ? Api.Ok(null) : Api.Fail("Device not registered.");
    }
});

app.Run();

namespace Server
{
    /// <summary>The app's JResponse: Status 1 = Success, 0 = Failed.</summary>
    public record Envelope(int Status, string ErrorMessage, object Result);

    public class TokenRequest
    {
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
    }

    public static class Api
    {
        public static Envelope Ok(object result) => new Envelope(1, null, result);
        public static Envelope Fail(string message) => new Envelope(0, message, null);
        public static string UserId(HttpContext ctx) => (string)ctx.Items["UserId"];

        /// <summary>Reads the JSON body whatever its content type; an empty or unreadable body gives a blank T.</summary>
        public static async Task<T> Body<T>(HttpRequest req) where T : new()
        {
            string text = await new StreamReader(req.Body).ReadToEndAsync();
            if (string.IsNullOrWhiteSpace(text)) return new T();
            try { return JsonSerializer.Deserialize<T>(text, Store.Json) ?? new T(); }
            catch (JsonException) { return new T(); }
        }
    }
}
