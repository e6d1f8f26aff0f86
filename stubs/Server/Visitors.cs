// Heart-to-heart (one-to-one) meeting and visitor routes of the replacement of the app's API server (written for this
// project), as the app's Heart2HeartService and VisitorService call them. Times are UTC "yyyy-MM-ddTHH:mm:ssZ"; a new
// record is dated now, but after its chapter's last week close (it falls in the open week), as slips are (Slips.cs).
// Roles are UserRole flags; the chapter's officers for visitors are Admin 1 (any chapter), President 64 and VHL 512
// (own chapter): the app shows VHL the inviter's name, the "invited by" picker and the "visited" confirmation.
//
// Heart-to-hearts: the creator is the signed-in member, MemberUserId another existing member, InitiatedBy the creator
// or that member. Both see it; only the creator changes or deletes it (CanEdit). In a row MemberUserId/MemberUserName
// is the other member (the creator sees the partner, the partner the creator). It counts for the creator's chapter
// (Chapters.Count, by CreatedDate). H2hDate is the meeting's time as the app sends it.
// Visitors: a visitor is invited to a chapter (ChapterId, 0 = the inviter's) by InvitedById (empty = the signed-in
// member; another member only when an officer of that member's chapter saves it). The inviter, who saved it and the
// chapter's officers see it and, until the visitor has come, change or delete it (CanEdit). The chapter's officers
// confirm that visitors came (IsVisited, VisitedDate, MeetingId = the chapter's current meeting); the chapter's Visitor
// figure (Chapters.Count) counts visitors who came, by VisitedDate.
// Periods (the app's DashboardType), records dated in (From, To]: 1 CurrentWeek since the member's chapter's last week
// close (none: its charter date), 2 LastWeek the last closed week (none closed: the last 7 days), 3 Month and 4 Year
// this calendar month and year, 5 LifeTime, 6 Custom from the start date's day to the end of the end date's day
// (MM-dd-yyyy[ hh:mm:ss] or ISO), as Slips.cs has them. Lists are newest first.
//
//   GET    /H2h[?UserDashboardTimePeriod=P[&StartDate=D&EndDate=D]]   the member's heart-to-hearts (created or with
//                                        him), by CreatedDate: list of the app's Heart2Heart
//   GET    /H2h?H2hId=N                  that one as a one-element list (other filters are ignored)
//   POST   /H2h                          Heart2Heart {H2hId, MemberUserId, Location, Topic, InitiatedBy, H2hDate}: H2hId 0
//                                        creates, else changes an own one -> the row
//   DELETE /H2h?H2hId=N                  own (created) ones only -> the id
//   GET    /Visitor?VisitorId=N[&Type=-1]   that visitor as a one-element list
//   GET    /Visitor?VisitorId=-1[&Type=P[&From=yyyy-MM-dd&To=yyyy-MM-dd]]   visitors by CreatedDate (Type the period,
//                                        -1 or none: all): an officer's chapter's visitors and his own, a member's own
//                                        (invited or saved by him): list of the app's Visitor
//   POST   /Visitor                      Visitor {VisitorId, FirstName, LastName, CategoryId, Speciality, CompanyName,
//                                        ContactNo (10 digits), Email, ChapterId, InvitedById}: VisitorId 0 invites, else
//                                        changes one -> the row
//   DELETE /Visitor?VisitorId=N          -> the id
//   POST   /Visitor/Confirm?ChapterId=C&VisitorIds=1,2   the chapter's officers: those visitors of chapter C came (all
//                                        or none; ones already confirmed stay as they were) -> their rows
// The visitor's profession picker uses GET /Category, the inviter picker GET /Chapter/Member (Members.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    /// <summary>A heart-to-heart of CreatedBy with MemberUserId; ChapterId is the creator's chapter when he recorded it
    /// (its figures count it); H2hDate and CreatedDate are UTC, whole seconds.</summary>
    public class HeartToHeart
    {
        public int H2hId { get; set; }
        public string CreatedBy { get; set; }
        public string MemberUserId { get; set; }
        public string InitiatedBy { get; set; }
        public int ChapterId { get; set; }
        public string Location { get; set; }
        public string Topic { get; set; }
        public DateTime H2hDate { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A visitor invited to ChapterId by InvitedById (saved by CreatedBy). CompanyName, ContactNo and Email are
    /// null when not given; VisitedDate and MeetingId are set when an officer confirms the visitor came.</summary>
    public class Visitor
    {
        public int VisitorId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; } = "";
        public int CategoryId { get; set; }
        public string Speciality { get; set; }
        public string CompanyName { get; set; }
        public string ContactNo { get; set; }
        public string Email { get; set; }
        public int ChapterId { get; set; }
        public string InvitedById { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool IsVisited { get; set; }
        public DateTime? VisitedDate { get; set; }
        public int? MeetingId { get; set; }
    }

    public partial class Store
    {
        public List<HeartToHeart> HeartToHearts { get; set; } = new List<HeartToHeart>();
        public List<Visitor> Visitors { get; set; } = new List<Visitor>();
    }

    /// <summary>Body of POST /H2h: the app's Heart2Heart (CanEdit and MemberUserName are not read).</summary>
    public class HeartToHeartRequest
    {
        public int H2hId { get; set; }
        public string MemberUserId { get; set; }
        public string Location { get; set; }
        public string Topic { get; set; }
        public string InitiatedBy { get; set; }
        public DateTime H2hDate { get; set; }
    }

    /// <summary>Body of POST /Visitor: the app's Visitor (CreatedDate, InvitedByName, CanEdit, MeetingId and IsVisited are not read).</summary>
    public class VisitorRequest
    {
        public int VisitorId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int CategoryId { get; set; }
        public string Speciality { get; set; }
        public string CompanyName { get; set; }
        public string ContactNo { get; set; }
        public string Email { get; set; }
        public int ChapterId { get; set; }
        public string InvitedById { get; set; }
    }

    public static class Visitors
    {
        const int Officers = Chapters.Admin | Chapters.President | Chapters.VHL;
        const int CurrentWeek = 1, Custom = 6;

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/H2h", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var one = Api.One(q, "H2hId", store.HeartToHearts, h => h.H2hId, h => h.CreatedBy == me || h.MemberUserId == me,
                        h => H2hRow(store, h, me), "Heart-to-heart not found.", "You can see only your own heart-to-hearts.");
                    if (one != null) return one;
                    DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
                    string error = PeriodOf(store, me, q, "UserDashboardTimePeriod", "StartDate", "EndDate", ref from, ref to);
                    if (error != null) return Api.Fail(error);
                    return Api.Ok(store.HeartToHearts.Where(h => (h.CreatedBy == me || h.MemberUserId == me) && h.CreatedDate > from && h.CreatedDate <= to)
                        .OrderByDescending(h => h.CreatedDate).ThenByDescending(h => h.H2hId).Select(h => H2hRow(store, h, me)).ToList());
                }
            });

            app.MapPost("/H2h", async (HttpContext ctx) =>
            {
                var body = await Api.Body<HeartToHeartRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                string memberId = body.MemberUserId?.Trim() ?? "", location = body.Location?.Trim() ?? "", topic = body.Topic?.Trim() ?? "";
                string initiatedBy = string.IsNullOrWhiteSpace(body.InitiatedBy) ? me : body.InitiatedBy.Trim();
                // The app's own checks (HeartTwoHeartActivity.BtnSubmit_Click), and a date not ahead of now.
                if (memberId == "") return Api.Fail("Please select the member.");
                if (location == "") return Api.Fail("Please enter the location.");
                if (topic == "") return Api.Fail("Please enter the topic of conversation.");
                if (initiatedBy != me && initiatedBy != memberId) return Api.Fail("The heart-to-heart must be initiated by you or the member.");
                var now = Store.Now();
                var date = body.H2hDate == default ? now : Utc(body.H2hDate);
                if (date > now.AddDays(1)) return Api.Fail("The heart-to-heart date cannot be in the future.");
                lock (store.Gate)
                {
                    if (store.UserById(memberId) == null) return Api.Fail("Member not found.");
                    if (memberId == me) return Api.Fail("You cannot have a heart-to-heart with yourself.");
                    HeartToHeart h;
                    if (body.H2hId == 0)
                    {
                        int chapterId = store.UserById(me).ChapterId;
                        h = new HeartToHeart
                        {
                            H2hId = store.HeartToHearts.Select(x => x.H2hId).DefaultIfEmpty(0).Max() + 1,
                            CreatedBy = me, ChapterId = chapterId, CreatedDate = Chapters.NewDate(store, chapterId)
                        };
                        store.HeartToHearts.Add(h);
                    }
                    else
                    {
                        h = store.HeartToHearts.FirstOrDefault(x => x.H2hId == body.H2hId);
                        if (h == null) return Api.Fail("Heart-to-heart not found.");
                        if (h.CreatedBy != me) return Api.Fail("Only the member who recorded a heart-to-heart can change it.");
                    }
                    h.MemberUserId = memberId;
                    h.InitiatedBy = initiatedBy;
                    h.Location = location;
                    h.Topic = topic;
                    h.H2hDate = date;
                    return Api.Ok(H2hRow(store, h, me));
                }
            });

            Api.MapDeleteOwn(app, store, "/H2h", s => s.HeartToHearts, "H2hId", h => h.H2hId, h => h.CreatedBy,
                "Heart-to-heart not found.", "Only the member who recorded a heart-to-heart can delete it.");

            app.MapGet("/Visitor", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string me = Api.UserId(ctx);
                string idText = q["VisitorId"].ToString().Trim();
                int id = 0;
                if (idText != "" && !int.TryParse(idText, out id)) return Api.Fail("VisitorId must be a number.");
                lock (store.Gate)
                {
                    var user = store.UserById(me);
                    if (idText != "" && idText != "-1")
                    {
                        var one = store.Visitors.FirstOrDefault(v => v.VisitorId == id);
                        if (one == null) return Api.Fail("Visitor not found.");
                        if (!Sees(user, one)) return Api.Fail("You can see only the visitors you invited, or your chapter's as its officer.");
                        return Api.Ok(new List<object> { VisitorRow(store, one, user) });
                    }
                    DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
                    string error = PeriodOf(store, me, q, "Type", "From", "To", ref from, ref to);
                    if (error != null) return Api.Fail(error);
                    return Api.Ok(store.Visitors.Where(v => Sees(user, v) && v.CreatedDate > from && v.CreatedDate <= to)
                        .OrderByDescending(v => v.CreatedDate).ThenByDescending(v => v.VisitorId).Select(v => VisitorRow(store, v, user)).ToList());
                }
            });

            app.MapPost("/Visitor", async (HttpContext ctx) =>
            {
                var body = await Api.Body<VisitorRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                string first = body.FirstName?.Trim() ?? "", speciality = body.Speciality?.Trim() ?? "";
                string contactNo = Api.Blank(body.ContactNo), email = Api.Blank(body.Email);
                // The app's own checks and wording (InvitingVisitorActivity.BtnSubmit_Click).
                if (first == "") return Api.Fail("Please enter the first name.");
                if (body.CategoryId == 0) return Api.Fail("Please enter the profession.");
                if (speciality == "") return Api.Fail("Please enter the speciality.");
                if (contactNo == null && email == null) return Api.Fail("Please enter a phone number or an email address.");
                if (contactNo != null && !Regex.IsMatch(contactNo, @"^[0-9]{10}$")) return Api.Fail("Please enter a valid 10 digit phone number.");
                if (email != null && !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return Api.Fail("Please enter a valid email address.");
                lock (store.Gate)
                {
                    var user = store.UserById(me);
                    if (!store.Categories.Any(c => c.CategoryId == body.CategoryId)) return Api.Fail("Profession (category) not found.");
                    int chapterId = body.ChapterId == 0 ? user.ChapterId : body.ChapterId;
                    if (!store.Chapters.Any(c => c.ChapterId == chapterId)) return Api.Fail("Chapter not found.");
                    string inviterId = string.IsNullOrWhiteSpace(body.InvitedById) ? me : body.InvitedById.Trim();
                    var inviter = store.UserById(inviterId);
                    if (inviter == null) return Api.Fail("The inviting member was not found.");
                    if (inviterId != me && !Chapters.Allowed(user, inviter.ChapterId, Officers))
                        return Api.Fail("Only the chapter's president or VHL can invite a visitor for another member.");
                    Visitor v = null;
                    if (body.VisitorId != 0)
                    {
                        v = store.Visitors.FirstOrDefault(x => x.VisitorId == body.VisitorId);
                        if (v == null) return Api.Fail("Visitor not found.");
                        string why = EditError(user, v);
                        if (why != null) return Api.Fail(why);
                    }
                    if (store.Visitors.Any(x => x != v && x.ChapterId == chapterId && !x.IsVisited
                        && ((contactNo != null && x.ContactNo == contactNo) || (email != null && string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase)))))
                        return Api.Fail("This visitor is already invited to that chapter.");
                    if (v == null)
                    {
                        v = new Visitor
                        {
                            VisitorId = store.Visitors.Select(x => x.VisitorId).DefaultIfEmpty(0).Max() + 1,
                            CreatedBy = me, CreatedDate = Chapters.NewDate(store, chapterId)
                        };
                        store.Visitors.Add(v);
                    }
                    v.FirstName = first;
                    v.LastName = body.LastName?.Trim() ?? "";
                    v.CategoryId = body.CategoryId;
                    v.Speciality = speciality;
                    v.CompanyName = Api.Blank(body.CompanyName);
                    v.ContactNo = contactNo;
                    v.Email = email;
                    v.ChapterId = chapterId;
                    v.InvitedById = inviterId;
                    return Api.Ok(VisitorRow(store, v, user));
                }
            });

            app.MapDelete("/Visitor", (HttpContext ctx) =>
            {
                lock (store.Gate)
                {
                    var v = int.TryParse(ctx.Request.Query["VisitorId"].ToString(), out int id) ? store.Visitors.FirstOrDefault(x => x.VisitorId == id) : null;
                    if (v == null) return Api.Fail("Visitor not found.");
                    string why = EditError(store.UserById(Api.UserId(ctx)), v, "delete");
                    if (why != null) return Api.Fail(why);
                    store.Visitors.Remove(v);
                    return Api.Ok(v.VisitorId);
                }
            });

            app.MapPost("/Visitor/Confirm", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                var ids = new List<int>();
                foreach (string part in q["VisitorIds"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    if (!int.TryParse(part, out int id)) return Api.Fail("VisitorIds must be visitor ids separated by commas.");
                    if (!ids.Contains(id)) ids.Add(id);
                }
                if (ids.Count == 0) return Api.Fail("Please choose the visitors who came.");
                lock (store.Gate)
                {
                    var chapter = Chapters.Find(store, q["ChapterId"].ToString());
                    if (chapter == null) return Api.Fail("Chapter not found.");
                    int chapterId = chapter.ChapterId;
                    var user = store.UserById(Api.UserId(ctx));
                    if (!Chapters.Allowed(user, chapterId, Officers)) return Api.Fail("Only the chapter's president or VHL can confirm that visitors came.");
                    var visitors = new List<Visitor>();
                    foreach (int id in ids)
                    {
                        var v = store.Visitors.FirstOrDefault(x => x.VisitorId == id);
                        if (v == null) return Api.Fail($"Visitor {id} not found.");
                        if (v.ChapterId != chapterId) return Api.Fail($"Visitor {id} is not a visitor of that chapter.");
                        visitors.Add(v);
                    }
                    var date = Chapters.NewDate(store, chapterId);
                    int? meetingId = Chapters.Current(store, chapterId)?.MeetingId;
                    foreach (var v in visitors.Where(v => !v.IsVisited))
                    {
                        v.IsVisited = true;
                        v.VisitedDate = date;
                        v.MeetingId = meetingId;
                    }
                    return Api.Ok(visitors.Select(v => VisitorRow(store, v, user)).ToList());
                }
            });
        }

        /// <summary>Heart-to-hearts recorded by the chapter's members (their chapter then) in (from, to].</summary>
        public static int H2hCount(Store store, int chapterId, DateTime from, DateTime to)
        {
            return store.HeartToHearts.Count(h => h.ChapterId == chapterId && h.CreatedDate > from && h.CreatedDate <= to);
        }

        /// <summary>The chapter's visitors confirmed as having come in (from, to].</summary>
        public static int VisitorCount(Store store, int chapterId, DateTime from, DateTime to)
        {
            return store.Visitors.Count(v => v.ChapterId == chapterId && v.IsVisited && v.VisitedDate > from && v.VisitedDate <= to);
        }

        /// <summary>The app's Heart2Heart as member me sees it.</summary>
        static object H2hRow(Store store, HeartToHeart h, string me)
        {
            string other = h.CreatedBy == me ? h.MemberUserId : h.CreatedBy;
            return new
            {
                CanEdit = h.CreatedBy == me, MemberUserName = store.UserById(other)?.Name ?? "", h.Location, h.Topic, h.InitiatedBy,
                MemberUserId = other, h.H2hId, h.H2hDate, h.CreatedDate, h.CreatedBy
            };
        }

        /// <summary>The app's Visitor as user sees it.</summary>
        static object VisitorRow(Store store, Visitor v, User user)
        {
            return new
            {
                v.FirstName, v.LastName, v.CategoryId, v.CreatedDate, InvitedByName = store.UserById(v.InvitedById)?.Name ?? "",
                v.VisitorId, CanEdit = EditError(user, v) == null, v.ChapterId, v.Speciality, v.CompanyName, v.ContactNo, v.Email,
                v.InvitedById, v.MeetingId, v.IsVisited, v.VisitedDate, v.CreatedBy
            };
        }

        /// <summary>True if user invited or saved the visitor, or is an officer of its chapter.</summary>
        static bool Sees(User user, Visitor v)
        {
            return v.InvitedById == user.Id || v.CreatedBy == user.Id || Chapters.Allowed(user, v.ChapterId, Officers);
        }

        /// <summary>Why user cannot change (verb "change") or delete ("delete") the visitor, or null.</summary>
        static string EditError(User user, Visitor v, string verb = "change")
        {
            if (!Sees(user, v)) return $"Only the member who invited a visitor, or the chapter's president or VHL, can {verb} it.";
            return v.IsVisited ? $"This visitor has already come to the chapter and can no longer be {verb}d." : null;
        }

        /// <summary>A sent time as UTC, whole seconds (a time without offset is taken as UTC).</summary>
        static DateTime Utc(DateTime t)
        {
            t = t.Kind == DateTimeKind.Local ? t.ToUniversalTime() : DateTime.SpecifyKind(t, DateTimeKind.Utc);
            return new DateTime(t.Ticks - t.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
        }

        /// <summary>The time (from, to] of the period in query key periodKey (none or -1: all time) for member me,
        /// the custom one from keys startKey and endKey (see the header); an error message or null.</summary>
        static string PeriodOf(Store store, string me, IQueryCollection q, string periodKey, string startKey, string endKey, ref DateTime from, ref DateTime to)
        {
            string periodText = q[periodKey].ToString().Trim();
            if (periodText == "" || periodText == "-1") return null;
            if (!int.TryParse(periodText, out int period) || period < CurrentWeek || period > Custom)
                return $"{periodKey} must be 1 (current week) to 6 (custom).";
            string error = Dashboard.Period(store, store.UserById(me), period, q[startKey].ToString().Trim(), q[endKey].ToString().Trim(), out from, out to);
            return error?.Replace("StartDate", startKey).Replace("EndDate", endKey);
        }
    }
}
