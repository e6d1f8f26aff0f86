// Member routes of the replacement of the app's API server (written for this project): connections, member lists,
// categories, member profiles and the member's own profile and addresses, as the app's UserService,
// MemberService, CategoryService and UserProfileService call them. "Status" toward a member is the app's
// ConnectionStatus as the signed-in member sees it: 0 Blank (none), 1 RequestSent (he asked), 2 Accepted,
// 3 Decline (the other declined his request), 4 RequestReceived (the other asked him). Who declined a request
// sees 0 again and may ask in turn.
//
//   GET    /User/Connections                     accepted connections, as Connections rows
//   POST   /User/SearchUserConnection            {ChapterIds, CategoryIds, Search} -> other members as Connections rows
//                                                (text in Name, CompanyName or Profession; empty lists = any)
//   POST   /User/ConnectRequest?UserId=U         asks U to connect -> U's Connections row (if U had asked first: accepted)
//   POST   /User/ConnectRequestReply?UserId=U&Status=2|3   accepts or declines U's request -> U's Connections row
//   GET    /User/SearchLocation?Search=TEXT      seed places whose address has every word -> {Locations: [LocationResult]}
//   GET    /Chapter/Member[?ChapterId=N]         all members (or those of chapter N) as Member rows, the asker included
//   GET    /Category                             categories as the app's Category rows
//   GET    /UserProfile?UserId=U                 U's user object, with Status toward the asker and Address (first one)
//   POST   /UserProfile                          Users JSON -> the updated own user (fields sent are set; Id, PhoneNumber,
//                                                Password, Username, UserRole, ShowOTPScreen, ProfileCompletePerc are kept)
//   GET    /UserProfile/Address                  own addresses (AddressModel rows)
//   POST   /UserProfile/Address                  AddressModel: AddressId 0 adds, else updates an own address -> the address
//   DELETE /UserProfile/Address?AddressId=N      own addresses only
//   GET    /User/NearBy?Latitude=A&Longitude=B   other members with an address within NearByKm of that point, nearest
//                                                first, as the app's LocationByNearByModel (Address: his addresses, nearest first)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    /// <summary>Body of POST /User/SearchUserConnection: the app's SearchUserConnection.</summary>
    public class SearchUserConnectionRequest
    {
        public List<int> ChapterIds { get; set; }
        public List<int> CategoryIds { get; set; }
        public string Search { get; set; }
    }

    public static class Members
    {
        /// <summary>Text fields of Users.cs a member sets on his own profile with POST /UserProfile.</summary>
        static readonly string[] ProfileTexts =
            { "CompanyName", "Profession", "AboutBusiness", "ElevatorSpeech", "Website", "AboutMe", "Goals", "Accomplishments", "Circle", "Keywords" };

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/User/Connections", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var rows = store.Connections.Where(c => c.Status == 2 && (c.FromUserId == me || c.ToUserId == me))
                        .Select(c => store.UserById(c.FromUserId == me ? c.ToUserId : c.FromUserId)).Where(u => u != null)
                        .OrderBy(u => u.Name, StringComparer.OrdinalIgnoreCase).Select(u => ConnectionRow(store, u, me)).ToList();
                    return Api.Ok(rows);
                }
            });

            app.MapPost("/User/SearchUserConnection", async (HttpContext ctx) =>
            {
                var body = await Api.Body<SearchUserConnectionRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                string text = body.Search?.Trim() ?? "";
                var chapters = body.ChapterIds ?? new List<int>();
                var categories = body.CategoryIds ?? new List<int>();
                lock (store.Gate)
                {
                    var rows = store.Users.Where(u => u.Id != me)
                        .Where(u => chapters.Count == 0 || chapters.Contains(u.ChapterId))
                        .Where(u => categories.Count == 0 || categories.Contains(u.CategoryId))
                        .Where(u => text == "" || Has(u.Name, text) || Has(u.CompanyName, text) || Has(u.Profession, text))
                        .OrderBy(u => u.Name, StringComparer.OrdinalIgnoreCase).Select(u => ConnectionRow(store, u, me)).ToList();
                    return Api.Ok(rows);
                }
            });

            app.MapPost("/User/ConnectRequest", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                string otherId = ctx.Request.Query["UserId"].ToString();
                lock (store.Gate)
                {
                    var other = store.UserById(otherId);
                    if (other == null) return Api.Fail("Member not found.");
                    if (other.Id == me) return Api.Fail("You cannot connect with yourself.");
                    var c = Between(store, me, other.Id);
                    if (c != null && c.Status == 2) return Api.Fail("Already connected.");
                    if (c != null && c.Status == 1 && c.FromUserId == me) return Api.Fail("Request already sent.");
                    if (c != null && c.Status == 1)
                        c.Status = 2; // the other member had asked first: both want it, so they are connected
                    else if (c != null)
                    {
                        // a declined request: this one replaces it
                        c.FromUserId = me;
                        c.ToUserId = other.Id;
                        c.Status = 1;
                    }
                    else
                        store.Connections.Add(new Connection { FromUserId = me, ToUserId = other.Id, Status = 1 });
                    return Api.Ok(ConnectionRow(store, other, me));
                }
            });

            app.MapPost("/User/ConnectRequestReply", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                var q = ctx.Request.Query;
                if (!int.TryParse(q["Status"].ToString(), out int status) || (status != 2 && status != 3))
                    return Api.Fail("Status must be 2 (accept) or 3 (decline).");
                lock (store.Gate)
                {
                    var other = store.UserById(q["UserId"].ToString());
                    var c = other == null ? null : Between(store, me, other.Id);
                    if (c == null || c.Status != 1 || c.FromUserId != other.Id) return Api.Fail("No request from this member.");
                    c.Status = status;
                    return Api.Ok(ConnectionRow(store, other, me));
                }
            });

            app.MapGet("/User/SearchLocation", (HttpContext ctx) =>
            {
                string text = ctx.Request.Query["Search"].ToString().Trim();
                if (text == "") return Api.Fail("Please enter an address to search.");
                var words = text.Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                lock (store.Gate)
                {
                    var found = store.Places
                        .Where(p => words.All(w => Has(p.FormattedAddress, w) || Has(p.NearByLocation, w)))
                        .Select(p => new
                        {
                            p.FormattedAddress,
                            p.NearByLocation,
                            Geometry = new { location = new { p.Latitude, p.Longitude } }
                        }).ToList();
                    return Api.Ok(new { Locations = found });
                }
            });

            app.MapGet("/Chapter/Member", (HttpContext ctx) =>
            {
                string chapterText = ctx.Request.Query["ChapterId"].ToString();
                int chapterId = 0;
                if (chapterText != "" && !int.TryParse(chapterText, out chapterId)) return Api.Fail("ChapterId must be a number.");
                lock (store.Gate)
                {
                    if (chapterId != 0 && !store.Chapters.Any(c => c.ChapterId == chapterId)) return Api.Fail("Chapter not found.");
                    var rows = store.Users.Where(u => chapterId == 0 || u.ChapterId == chapterId)
                        .OrderBy(u => u.Name, StringComparer.OrdinalIgnoreCase)
                        .Select(u => new
                        {
                            u.Id, u.ChapterId, u.Name, u.CompanyName, u.CategoryId, u.Email, u.PhoneNumber, u.BannerUrl, IsSelected = false
                        }).ToList();
                    return Api.Ok(rows);
                }
            });

            app.MapGet("/Category", () =>
            {
                lock (store.Gate)
                    return Api.Ok(store.Categories.Select(c => new { Name = c.CategoryName, c.CategoryId, IsSelected = false }).ToList());
            });

            app.MapGet("/UserProfile", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var user = store.UserById(ctx.Request.Query["UserId"].ToString());
                    if (user == null) return Api.Fail("Member not found.");
                    return Api.Ok(UserFor(store, user, me));
                }
            });

            app.MapPost("/UserProfile", async (HttpContext ctx) =>
            {
                var body = await Api.Body<Dictionary<string, JsonElement>>(ctx.Request);
                var sent = new Dictionary<string, JsonElement>(body, StringComparer.OrdinalIgnoreCase);
                string me = Api.UserId(ctx);
                if (sent.Count == 0) return Api.Fail("Please send the profile.");
                if (sent.TryGetValue("Id", out var idValue) && Text(idValue) is string id && id != "" && id != me)
                    return Api.Fail("You can update only your own profile.");
                lock (store.Gate)
                {
                    var user = store.UserById(me);

                    // Everything is checked first, so a refused update changes nothing.
                    string name = sent.TryGetValue("Name", out var v) ? Text(v).Trim() : null;
                    if (name == "") return Api.Fail("Please enter your name.");
                    string email = sent.TryGetValue("Email", out v) ? Text(v).Trim() : null;
                    if (!string.IsNullOrEmpty(email) && !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                        return Api.Fail("Please enter a valid email address.");
                    int? categoryId = null, chapterId = null;
                    if (sent.TryGetValue("CategoryId", out v))
                    {
                        if (!TryNumber(v, out int n)) return Api.Fail("CategoryId must be a number.");
                        if (n != 0 && !store.Categories.Any(c => c.CategoryId == n)) return Api.Fail("Category not found.");
                        categoryId = n;
                    }
                    if (sent.TryGetValue("ChapterId", out v))
                    {
                        if (!TryNumber(v, out int n)) return Api.Fail("ChapterId must be a number.");
                        if (n != user.ChapterId && !store.Chapters.Any(c => c.ChapterId == n)) return Api.Fail("Chapter not found.");
                        chapterId = n;
                    }

                    if (name != null && name != user.Name)
                    {
                        user.Name = name;
                        int space = name.IndexOf(' ');
                        user.FirstName = space < 0 ? name : name.Substring(0, space);
                        user.LastName = space < 0 ? "" : name.Substring(space + 1).Trim();
                    }
                    if (email != null) user.Email = email;
                    if (categoryId != null) user.CategoryId = categoryId.Value;
                    if (chapterId != null) user.ChapterId = chapterId.Value;
                    foreach (string field in ProfileTexts)
                        if (sent.TryGetValue(field, out v))
                            typeof(User).GetProperty(field).SetValue(user, Text(v).Trim());
                    // The photo and banner: the app sends ProfileUrl/BannerUrl (the server's or a new upload);
                    // the first non-empty one of the names given that differs from what is kept replaces it.
                    user.ProfileImage = NewValue(sent, user.ProfileImage, "ProfileUrl", "ProfileImage", "LocalProfileUrl");
                    user.BannerUrl = NewValue(sent, user.BannerUrl, "BannerUrl", "LocalBannerUrl");
                    if (sent.TryGetValue("IsSoundNotification", out v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False))
                        user.IsSoundNotification = v.GetBoolean();
                    if (sent.TryGetValue("IsPushNotification", out v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False))
                        user.IsPushNotification = v.GetBoolean();
                    return Api.Ok(UserFor(store, user, me));
                }
            });

            app.MapGet("/UserProfile/Address", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                    return Api.Ok(store.Addresses.Where(a => a.UserId == me).OrderBy(a => a.AddressId).ToList());
            });

            app.MapPost("/UserProfile/Address", async (HttpContext ctx) =>
            {
                var body = await Api.Body<Address>(ctx.Request);
                string me = Api.UserId(ctx);
                string address1 = body.Address1?.Trim() ?? "", city = body.City?.Trim() ?? "";
                // The app's own wording (AddAddressActivity: validateAPT, validateCity).
                if (address1 == "") return Api.Fail("Please enter the apartment or building.");
                if (city == "") return Api.Fail("Please enter the city.");
                lock (store.Gate)
                {
                    Address address;
                    if (body.AddressId == 0)
                    {
                        address = new Address { AddressId = store.Addresses.Select(a => a.AddressId).DefaultIfEmpty(0).Max() + 1, UserId = me };
                        store.Addresses.Add(address);
                    }
                    else
                    {
                        address = store.Addresses.FirstOrDefault(a => a.AddressId == body.AddressId && a.UserId == me);
                        if (address == null) return Api.Fail("Address not found.");
                    }
                    address.Address1 = address1;
                    address.Address2 = body.Address2?.Trim() ?? "";
                    address.City = city;
                    address.ZipCode = body.ZipCode;
                    address.Latitude = body.Latitude;
                    address.Longitude = body.Longitude;
                    return Api.Ok(address);
                }
            });

            app.MapGet("/User/NearBy", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                var q = ctx.Request.Query;
                if (!double.TryParse(q["Latitude"].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                    || !double.TryParse(q["Longitude"].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double lng))
                    return Api.Fail("Latitude and Longitude are required.");
                lock (store.Gate)
                {
                    var rows = store.Users.Where(u => u.Id != me)
                        .Select(u => (u, near: store.Addresses.Where(a => a.UserId == u.Id)
                            .Select(a => (a, km: Km(lat, lng, a.Latitude, a.Longitude))).Where(x => x.km <= NearByKm).OrderBy(x => x.km).ToList()))
                        .Where(x => x.near.Count > 0).OrderBy(x => x.near[0].km)
                        .Select(x => new
                        {
                            Address = x.near.Select(n => n.a).ToList(), x.u.Name, LocalProfileUrl = x.u.ProfileImage ?? "", UserId = x.u.Id, x.u.PhoneNumber,
                            ChapterName = store.Chapters.FirstOrDefault(c => c.ChapterId == x.u.ChapterId)?.ChapterName ?? ""
                        }).ToList();
                    return Api.Ok(rows);
                }
            });

            app.MapDelete("/UserProfile/Address", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var address = int.TryParse(ctx.Request.Query["AddressId"].ToString(), out int addressId)
                        ? store.Addresses.FirstOrDefault(a => a.AddressId == addressId && a.UserId == me) : null;
                    if (address == null) return Api.Fail("Address not found.");
                    store.Addresses.Remove(address);
                    return Api.Ok(address.AddressId);
                }
            });
        }

        /// <summary>The connection between two members, whoever asked.</summary>
        static Connection Between(Store store, string a, string b)
        {
            return store.Connections.FirstOrDefault(c => (c.FromUserId == a && c.ToUserId == b) || (c.FromUserId == b && c.ToUserId == a));
        }

        /// <summary>The app's ConnectionStatus of member other as member me sees it.</summary>
        public static int StatusOf(Store store, string me, string other)
        {
            var c = Between(store, me, other);
            if (c == null || me == other) return 0;
            if (c.Status == 2) return 2;
            if (c.Status == 1) return c.FromUserId == me ? 1 : 4;
            return c.FromUserId == me ? 3 : 0;
        }

        /// <summary>How far GET /User/NearBy looks.</summary>
        const double NearByKm = 50;

        /// <summary>Great-circle distance in km.</summary>
        static double Km(double lat1, double lng1, double lat2, double lng2)
        {
            double rad(double d) => d * Math.PI / 180;
            double a = Math.Pow(Math.Sin(rad(lat2 - lat1) / 2), 2) + Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Pow(Math.Sin(rad(lng2 - lng1) / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>The app's Connections row for member u as member me sees him.</summary>
        static object ConnectionRow(Store store, User u, string me)
        {
            return new { u.Id, u.AboutMe, Status = StatusOf(store, me, u.Id), LocalProfileUrl = u.ProfileImage ?? "", u.Name, u.CompanyName, u.ChapterId };
        }

        /// <summary>The app's Users for member u as member me sees him: the public user, the photo and banner
        /// addresses under the app's names, the chapter's name, his first address and the Status toward me.</summary>
        public static JsonObject UserFor(Store store, User u, string me)
        {
            var o = u.Public();
            o["ProfileUrl"] = u.ProfileImage ?? "";
            o["LocalProfileUrl"] = u.ProfileImage ?? "";
            o["LocalBannerUrl"] = u.BannerUrl ?? "";
            o["ChapterName"] = store.Chapters.FirstOrDefault(c => c.ChapterId == u.ChapterId)?.ChapterName ?? "";
            var address = store.Addresses.Where(a => a.UserId == u.Id).OrderBy(a => a.AddressId).FirstOrDefault();
            o["Address"] = address == null ? null : JsonSerializer.SerializeToNode(address, Store.Json);
            o["Status"] = StatusOf(store, me, u.Id);
            return o;
        }

        static bool Has(string field, string text)
        {
            return field != null && field.Contains(text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>A sent value as text: null becomes "", numbers and booleans their JSON text.</summary>
        static string Text(JsonElement v)
        {
            return v.ValueKind switch
            {
                JsonValueKind.String => v.GetString(),
                JsonValueKind.Null or JsonValueKind.Undefined => "",
                _ => v.GetRawText()
            };
        }

        static bool TryNumber(JsonElement v, out int n)
        {
            n = 0;
            if (v.ValueKind == JsonValueKind.Number) return v.TryGetInt32(out n);
            return v.ValueKind == JsonValueKind.String && int.TryParse(v.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
        }

        /// <summary>The first non-empty value sent under one of names that differs from current, else current
        /// (an empty or null value never clears a photo: the app sends null ProfileUrl when it has none at hand).</summary>
        static string NewValue(Dictionary<string, JsonElement> sent, string current, params string[] names)
        {
            foreach (string name in names)
                if (sent.TryGetValue(name, out var v) && Text(v).Trim() is string value && value != "" && value != (current ?? ""))
                    return value;
            return current;
        }
    }
}
