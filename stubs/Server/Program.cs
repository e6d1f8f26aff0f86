// Replacement of the app's API server (written for this project): routes answered from the in-memory Store.
//
// Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--seed FILE]
// (default seed: seed.json next to Server.dll). Every answer is the app's JResponse:
// { "Status": 1 (Success) | 0 (Failed), "ErrorMessage": string|null, "Result": any|null }, HTTP 200.
// Routes need "Authorization: Bearer <token>" (from /Token or /User/Register), else HTTP 401; open routes are
// listed in OpenPaths below, plus GET /media/NAME (uploaded files). GET /Sms/Outbox?since=N is the SMS gateway
// stand-in: a plain JSON array (no envelope) of the texts sent after Index N; verification and password codes are
// only readable there. GET /Push/Outbox?RegistrationId=T (Messages.cs) is the push service stand-in, as plain: the
// pushes for the phone of that token. The activity feed routes (/Post..., /UploadMedia, /media) are in Feed.cs; connections, member
// lists, categories, profiles and addresses (/User/Connections..., /Chapter/Member, /Category, /UserProfile...) in Members.cs;
// chapters, meetings, attendance and week close (/Chapter..., /Meeting..., /Attendance...) in Chapters.cs; referral and
// thank-you slips (/Referral, /BusinessSlip) in Slips.cs; testimonials (/Testimonial) in Testimonials.cs;
// heart-to-hearts and visitors (/H2h, /Visitor...) in Visitors.cs; specific asks (/SpecifyAsk) in Asks.cs;
// the member's own dashboard and activity log (/User/Dashboard, /User/LogActivity) in Dashboard.cs; chat and the
// notifications list (/Thread, /Thread/Message, /Push) in Messages.cs; the help desk, about entries and the web pages
// the app opens (/User/ContactUs, /About, /Page, /termsandcondition, /privacypolicy) in Support.cs; the chapter
// reports (/Chapter/AllReport, /Chapter/SendDashboardReport) in Reports.cs.
//
// Seeded members (chapter 1 "Central Chapter"), phone number / password:
//   u1 Asha Rao   9876543210 / secret1  (UserRole 64 = President)
//   u2 Ben Mills  9876543211 / secret2  (UserRole 512 = VHL: manages attendance)
//   u3 Chen Li    9876543212 / secret3  (UserRole 128 = VP: closes the week)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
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

// Bearer check for every route but the open ones; the signed-in user's id goes to Items["UserId"].
var openPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
{
    "/Token", "/health", "/Sms/Outbox", "/User/Register", "/User/ForgotPassword", "/User/ForgotPasswordVerifyOTP", "/User/ResetPassword",
    "/Page", "/termsandcondition", "/privacypolicy", "/Push/Outbox"
};
app.Use(async (ctx, next) =>
{
    string path = (ctx.Request.Path.Value ?? "").TrimEnd('/');
    if (!openPaths.Contains(path) && !path.StartsWith("/media/", StringComparison.OrdinalIgnoreCase))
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
        if (user.ShowOTPScreen) store.SendCode("verify", user.Id, user.PhoneNumber);
        return Api.Ok(new { Token = store.NewToken(user.Id), User = user.Public() });
    }
});

app.MapPost("/User/Register", async (HttpRequest req) =>
{
    var body = await Api.Body<RegisterRequest>(req);
    string first = body.FirstName?.Trim(), last = body.LastName?.Trim(), phone = body.PhoneNumber?.Trim(), email = body.Email?.Trim();
    if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(last) || string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(body.Password))
        return Api.Fail("Please fill in all the fields.");
    if (!Regex.IsMatch(phone, @"^[0-9]{10}$")) return Api.Fail("Please enter a valid 10 digit mobile number.");
    lock (store.Gate)
    {
        if (store.Users.Any(u => u.PhoneNumber == phone || u.Username == phone)) return Api.Fail("This mobile number is already registered.");
        var user = new User
        {
            Id = store.NewUserId(), FirstName = first, LastName = last, Name = first + " " + last, Username = phone,
            PhoneNumber = phone, Password = body.Password, Email = email, ChapterId = 0, CategoryId = 0,
            CompanyName = "", Profession = "", UserRole = 2, ShowOTPScreen = true, ProfileImage = "", ProfileCompletePerc = 20
        };
        store.Users.Add(user);
        store.SendCode("verify", user.Id, user.PhoneNumber);
        return Api.Ok(new { Token = store.NewToken(user.Id), User = user.Public() });
    }
});

app.MapPost("/User/SendOtp", async (HttpContext ctx) =>
{
    var body = await Api.Body<OtpRequest>(ctx.Request);
    string mobile = body.MobileNo?.Trim();
    lock (store.Gate)
    {
        var user = store.UserById(Api.UserId(ctx));
        if (string.IsNullOrEmpty(mobile) || (mobile != user.PhoneNumber && mobile != user.Username)) return Api.Fail("Mobile number does not match.");
        store.SendCode("verify", user.Id, user.PhoneNumber);
        return Api.Ok(null);
    }
});

app.MapPost("/User/VerifyOtp", async (HttpContext ctx) =>
{
    var body = await Api.Body<OtpRequest>(ctx.Request);
    lock (store.Gate)
    {
        var user = store.UserById(Api.UserId(ctx));
        if (!store.UseCode("verify", user.Id, body.OTP?.Trim())) return Api.Fail("The code is not valid.");
        user.ShowOTPScreen = false;
        return Api.Ok(user.Public());
    }
});

app.MapPost("/User/ForgotPassword", async (HttpRequest req) =>
{
    var body = await Api.Body<OtpRequest>(req);
    string mobile = body.MobileNo?.Trim();
    lock (store.Gate)
    {
        var user = string.IsNullOrEmpty(mobile) ? null : store.UserByNumber(mobile);
        if (user == null) return Api.Fail("This mobile number is not registered.");
        store.SendCode("password", user.PhoneNumber, user.PhoneNumber);
        return Api.Ok(null);
    }
});

app.MapPost("/User/ForgotPasswordVerifyOTP", async (HttpRequest req) =>
{
    var body = await Api.Body<OtpRequest>(req);
    string mobile = body.MobileNo?.Trim();
    lock (store.Gate)
    {
        if (string.IsNullOrEmpty(mobile) || !store.UseCode("password", mobile, body.OTP?.Trim())) return Api.Fail("The code is not valid.");
        string key = Guid.NewGuid().ToString("N");
        store.SetCode("reset", mobile, key);
        return Api.Ok(key);
    }
});

app.MapPost("/User/ResetPassword", async (HttpRequest req) =>
{
    var body = await Api.Body<ResetPasswordRequest>(req);
    string mobile = body.MobileNo?.Trim();
    if (string.IsNullOrEmpty(body.NewPassword)) return Api.Fail("Please enter a password.");
    lock (store.Gate)
    {
        var user = string.IsNullOrEmpty(mobile) ? null : store.UserByNumber(mobile);
        if (user == null || !store.UseCode("reset", mobile, body.Code?.Trim())) return Api.Fail("The reset code is not valid.");
        user.Password = body.NewPassword;
        return Api.Ok(null);
    }
});

app.MapPost("/User/ChangePassword", async (HttpContext ctx) =>
{
    var body = await Api.Body<ChangePasswordRequest>(ctx.Request);
    lock (store.Gate)
    {
        var user = store.UserById(Api.UserId(ctx));
        if (body.OldPassword != user.Password) return Api.Fail("The current password is wrong.");
        if (body.NewPassword != body.ConfirmPassword) return Api.Fail("The passwords do not match.");
        if (string.IsNullOrEmpty(body.NewPassword)) return Api.Fail("Please enter a password.");
        user.Password = body.NewPassword;
        return Api.Ok(null);
    }
});

app.MapPost("/User/SoundNotification", (HttpContext ctx) => SetSwitch(ctx, (u, on) => u.IsSoundNotification = on));
app.MapPost("/User/PushNotification", (HttpContext ctx) => SetSwitch(ctx, (u, on) => u.IsPushNotification = on));

// ?UserId=ID&IsOn=true|false: only for the signed-in user; answers the updated public user.
Envelope SetSwitch(HttpContext ctx, Action<User, bool> set)
{
    if (ctx.Request.Query["UserId"].ToString() != Api.UserId(ctx)) return Api.Fail("Not allowed.");
    if (!bool.TryParse(ctx.Request.Query["IsOn"].ToString(), out bool on)) return Api.Fail("IsOn must be true or false.");
    lock (store.Gate)
    {
        var user = store.UserById(Api.UserId(ctx));
        set(user, on);
        return Api.Ok(user.Public());
    }
}

app.MapGet("/Sms/Outbox", (HttpRequest req) =>
{
    int.TryParse(req.Query["since"].ToString(), out int since);
    lock (store.Gate) return store.Outbox.Where(m => m.Index > since).OrderBy(m => m.Index).ToList();
});

app.MapPost("/User/RegisterDevice", async (HttpContext ctx) =>
{
    var body = await Api.Body<Device>(ctx.Request);
    if (string.IsNullOrWhiteSpace(body.DeviceId)) return Api.Fail("DeviceId is required.");
    body.UserId = Api.UserId(ctx);
    body.RegisteredAt = Store.Now();
    lock (store.Gate)
    {
        // A push token is one phone's: the member signed in there last is the one it reaches.
        store.Devices.RemoveAll(d => (d.UserId == body.UserId && d.DeviceId == body.DeviceId)
            || (!string.IsNullOrEmpty(body.RegistrationId) && d.RegistrationId == body.RegistrationId));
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

Feed.Map(app, store);
Members.Map(app, store);
Chapters.Map(app, store);
Slips.Map(app, store);
Testimonials.Map(app, store);
Visitors.Map(app, store);
Dashboard.Map(app, store);
Asks.Map(app, store);
Messages.Map(app, store);
Support.Map(app, store);
Reports.Map(app, store);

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

    public class RegisterRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }

    /// <summary>Body of SendOtp, VerifyOtp, ForgotPassword and ForgotPasswordVerifyOTP.</summary>
    public class OtpRequest
    {
        public string UserId { get; set; }
        public string MobileNo { get; set; }
        public string OTP { get; set; }
    }

    public class ResetPasswordRequest
    {
        public string MobileNo { get; set; }
        public string NewPassword { get; set; }
        public string Code { get; set; }
    }

    public class ChangePasswordRequest
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
    }

    public static class Api
    {
        public static Envelope Ok(object result) => new Envelope(1, null, result);
        public static Envelope Fail(string message) => new Envelope(0, message, null);
        public static string UserId(HttpContext ctx) => (string)ctx.Items["UserId"];

        /// <summary>A sent text trimmed, or null when it is missing or blank.</summary>
        public static string Blank(string text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();

        /// <summary>Reads the app's "yyyy-MM-ddTHH:mm:ss[.fff]" (or any ISO time) as UTC; a time without zone is taken as UTC.</summary>
        public static bool TryTime(string text, out DateTime time) =>
            DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time);

        /// <summary>GET path?idKey=N of one stored row, as a one-element list of row(it): null when the query has no idKey
        /// (the caller answers its list), else notFound when no row has that id, or notSeen when the asker may not see it.</summary>
        public static Envelope One<T>(IQueryCollection q, string idKey, IEnumerable<T> rows, Func<T, int> id, Func<T, bool> sees,
            Func<T, object> row, string notFound, string notSeen) where T : class
        {
            string text = q[idKey].ToString();
            if (text == "") return null;
            var one = int.TryParse(text, out int n) ? rows.FirstOrDefault(x => id(x) == n) : null;
            if (one == null) return Fail(notFound);
            return sees(one) ? Ok(new List<object> { row(one) }) : Fail(notSeen);
        }

        /// <summary>DELETE path?idKey=N of a stored row that only its owner may delete: answers the id, or
        /// notFound when no row has it, or notOwner when the asker is not owner(row).</summary>
        public static void MapDeleteOwn<T>(WebApplication app, Store store, string path, Func<Store, List<T>> rows, string idKey,
            Func<T, int> id, Func<T, string> owner, string notFound, string notOwner) where T : class
        {
            app.MapDelete(path, (HttpContext ctx) =>
            {
                lock (store.Gate)
                {
                    var list = rows(store);
                    var row = int.TryParse(ctx.Request.Query[idKey].ToString(), out int n) ? list.FirstOrDefault(x => id(x) == n) : null;
                    if (row == null) return Fail(notFound);
                    if (owner(row) != UserId(ctx)) return Fail(notOwner);
                    list.Remove(row);
                    return Ok(id(row));
                }
            });
        }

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
