// Chapter routes of the replacement of the app's API server (written for this project): chapters, their figures and
// week close, meetings and attendance, as the app's ChapterService, MettingService, AttendanceService and
// UserAttendanceService call them. Times are UTC "yyyy-MM-ddTHH:mm:ssZ". A meeting's QRCode is Base64(UTF-8 of
// "<MeetingId>-<ChapterId>"), which QRCodeHelper.Decrypt reads back (the app takes the part before '-' as the id).
// A chapter's current meeting is its earliest unfinished one; attendance is taken for unfinished meetings only.
// Roles are UserRole flags. Setting another member's attendance and finishing a meeting: Admin 1, President 64 or
// VHL 512 (the app shows the meetings screen to VHL); closing the week: Admin 1, President 64 or VP 128 (the app shows
// week close to VP). Admin acts on any chapter, the others on their own. A member may mark himself present ("P").
// The chapter's figures over a time (From, To]: ReferralsPassed (RefferalPassed) counts the referral slips its members
// gave, BusinessClosed (BusinessPassed) sums the amounts of their thank-you slips (Slips.cs); H2H the heart-to-hearts its
// members recorded, Visitor its visitors confirmed as having come (Visitors.cs).
//
//   GET  /Chapter[?ChapterId=N]                      chapters as the app's Chapter rows (a list, also for one);
//                                                    NoOfMember is the count of the chapter's members, as text
//   GET  /Chapter/Dashboard?ChapterId=N[&From=D&To=D] list of ChapterDashboard: with From or To one row for those whole
//                                                    days (MM-dd-yyyy[ hh:mm:ss] or ISO); else one row per TimePeriod:
//                                                    1 LastWeek (the last closed week), 2 CurrentLT (this half-year
//                                                    term), 3 Lifetime (since the charter date). Rows carry From and To.
//   GET  /Chapter/IsMeetingClose?ChapterId=N         true when the chapter has no unfinished meeting
//   GET  /Chapter/PreviewWeekClose?ChapterId=N       PreviewWeekClose: the last close (else the charter date) and the
//                                                    figures since then, as text
//   POST /Chapter/CloseWeek?ChapterId=N              records the close with those figures, finishes the current meeting
//                                                    and older unfinished ones -> PreviewWeekClose of the new week
//   GET  /Meeting                                    the asker's chapter's meetings, newest first (the app's Meeting)
//   GET  /Meeting/GetUpCommingMeeting                its unfinished meetings dated from today (UTC) on, soonest first
//   POST /Meeting/Finish?meetingId=N                 -> true (finished now) | false (it already was)
//   POST /Attendance/UpdateAttendance                UpdateAttendanceModel {MeetingID, Attendance, UserID, Latitude,
//                                                    Longitude} -> true (recorded or changed) | false (already so)
//   GET  /Attendance/GetUSersWithAttendanceOnChapter_Mobile?MeetingID=N&ChapterId=C
//                                                    the chapter's members as UserAttendance rows, by name
//                                                    (Attendance null: not marked)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    /// <summary>Body of POST /Attendance/UpdateAttendance: the app's UpdateAttendanceModel.</summary>
    public class UpdateAttendanceRequest
    {
        public int MeetingID { get; set; }
        public string Attendance { get; set; }
        public string UserID { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>A chapter's figures over a time.</summary>
    public record Figures(int H2H, int Visitor, double BusinessClosed, int ReferralsPassed);

    public static class Chapters
    {
        internal const int Admin = 1, President = 64, VP = 128, VHL = 512;
        const int AttendanceRoles = Admin | President | VHL, WeekCloseRoles = Admin | President | VP;
        const string Marks = "PASML";

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/Chapter", (HttpContext ctx) =>
            {
                string chapterText = ctx.Request.Query["ChapterId"].ToString();
                lock (store.Gate)
                {
                    var chapters = store.Chapters.AsEnumerable();
                    if (chapterText != "" && chapterText != "0")
                    {
                        var one = Find(store, chapterText);
                        if (one == null) return Api.Fail("Chapter not found.");
                        chapters = new[] { one };
                    }
                    return Api.Ok(chapters.OrderBy(c => c.ChapterName, StringComparer.OrdinalIgnoreCase).Select(c => ChapterRow(store, c)).ToList());
                }
            });

            app.MapGet("/Chapter/Dashboard", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string fromText = q["From"].ToString().Trim(), toText = q["To"].ToString().Trim();
                DateTime from = default, to = default;
                if (fromText != "" && !TryDay(fromText, out from)) return Api.Fail("From is not a valid date.");
                if (toText != "" && !TryDay(toText, out to)) return Api.Fail("To is not a valid date.");
                lock (store.Gate)
                {
                    var chapter = Find(store, q["ChapterId"].ToString());
                    if (chapter == null) return Api.Fail("Chapter not found.");
                    var now = Store.Now();
                    if (fromText != "" || toText != "")
                    {
                        // Whole days: From's day from midnight to the end of To's day (the app sends a 12-hour clock with no AM/PM).
                        if (fromText == "") from = chapter.ChapterStartDate;
                        var end = toText == "" ? now : to.AddDays(1);
                        if (end <= from) return Api.Fail("From must not be after To.");
                        return Api.Ok(new List<object> { DashboardRow(store, chapter, from, end, null) });
                    }
                    // LastWeek: from the close before the last one (else a week before it) to the last close; none yet: the last 7 days.
                    var closes = Closes(store, chapter.ChapterId);
                    var weekEnd = closes.Count > 0 ? closes[^1].ClosedAt : now;
                    var weekStart = closes.Count > 1 ? closes[^2].ClosedAt : weekEnd.AddDays(-7);
                    var termStart = new DateTime(now.Year, now.Month <= 6 ? 1 : 7, 1, 0, 0, 0, DateTimeKind.Utc);
                    return Api.Ok(new List<object>
                    {
                        DashboardRow(store, chapter, Later(weekStart, chapter.ChapterStartDate), weekEnd, 1),
                        DashboardRow(store, chapter, Later(termStart, chapter.ChapterStartDate), now, 2),
                        DashboardRow(store, chapter, chapter.ChapterStartDate, now, 3)
                    });
                }
            });

            app.MapGet("/Chapter/IsMeetingClose", (HttpContext ctx) =>
            {
                lock (store.Gate)
                {
                    var chapter = Find(store, ctx.Request.Query["ChapterId"].ToString());
                    if (chapter == null) return Api.Fail("Chapter not found.");
                    return Api.Ok(Current(store, chapter.ChapterId) == null);
                }
            });

            app.MapGet("/Chapter/PreviewWeekClose", (HttpContext ctx) =>
            {
                lock (store.Gate)
                {
                    var chapter = Find(store, ctx.Request.Query["ChapterId"].ToString());
                    if (chapter == null) return Api.Fail("Chapter not found.");
                    return Api.Ok(Preview(store, chapter));
                }
            });

            app.MapPost("/Chapter/CloseWeek", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var chapter = Find(store, ctx.Request.Query["ChapterId"].ToString());
                    if (chapter == null) return Api.Fail("Chapter not found.");
                    if (!Allowed(store.UserById(me), chapter.ChapterId, WeekCloseRoles))
                        return Api.Fail("Only the chapter's president or vice president can close the week.");
                    var since = LastCloseTime(store, chapter);
                    var now = Store.NowAfter(since); // two closes never share a time
                    var f = Count(store, chapter.ChapterId, since, now);
                    store.WeekCloses.Add(new WeekClose
                    {
                        ChapterId = chapter.ChapterId, ClosedAt = now, ClosedBy = me,
                        H2H = f.H2H, Visitor = f.Visitor, BusinessPassed = f.BusinessClosed, RefferalPassed = f.ReferralsPassed
                    });
                    // The week's meeting ends with the week: the current one and any older one still open.
                    var current = Current(store, chapter.ChapterId);
                    foreach (var m in store.Meetings.Where(m => m.ChapterId == chapter.ChapterId && !m.IsFinished && (m == current || m.MeetingDate <= now)))
                        m.IsFinished = true;
                    return Api.Ok(Preview(store, chapter));
                }
            });

            app.MapGet("/Meeting", (HttpContext ctx) =>
            {
                lock (store.Gate)
                {
                    int chapterId = store.UserById(Api.UserId(ctx)).ChapterId;
                    return Api.Ok(store.Meetings.Where(m => m.ChapterId == chapterId)
                        .OrderByDescending(m => m.MeetingDate).ThenByDescending(m => m.MeetingId).Select(MeetingRow).ToList());
                }
            });

            app.MapGet("/Meeting/GetUpCommingMeeting", (HttpContext ctx) =>
            {
                lock (store.Gate)
                {
                    int chapterId = store.UserById(Api.UserId(ctx)).ChapterId;
                    var today = Store.Now().Date;
                    return Api.Ok(store.Meetings.Where(m => m.ChapterId == chapterId && !m.IsFinished && m.MeetingDate >= today)
                        .OrderBy(m => m.MeetingDate).ThenBy(m => m.MeetingId).Select(MeetingRow).ToList());
                }
            });

            app.MapPost("/Meeting/Finish", (HttpContext ctx) =>
            {
                lock (store.Gate)
                {
                    var meeting = int.TryParse(ctx.Request.Query["meetingId"].ToString(), out int meetingId)
                        ? store.Meetings.FirstOrDefault(m => m.MeetingId == meetingId) : null;
                    if (meeting == null) return Api.Fail("Meeting not found.");
                    if (!Allowed(store.UserById(Api.UserId(ctx)), meeting.ChapterId, AttendanceRoles))
                        return Api.Fail("Only the chapter's president or attendance manager can finish a meeting.");
                    if (meeting.IsFinished) return Api.Ok(false);
                    meeting.IsFinished = true;
                    return Api.Ok(true);
                }
            });

            app.MapPost("/Attendance/UpdateAttendance", async (HttpContext ctx) =>
            {
                var body = await Api.Body<UpdateAttendanceRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                string mark = body.Attendance?.Trim().ToUpperInvariant() ?? "";
                if (mark.Length != 1 || !Marks.Contains(mark[0]))
                    return Api.Fail("Attendance must be P (present), A (absent), S (substitute), M (medical) or L (late).");
                lock (store.Gate)
                {
                    var meeting = store.Meetings.FirstOrDefault(m => m.MeetingId == body.MeetingID);
                    if (meeting == null) return Api.Fail("Meeting not found.");
                    if (meeting.IsFinished) return Api.Fail("This meeting is finished; its attendance can no longer be changed.");
                    string memberId = string.IsNullOrWhiteSpace(body.UserID) ? me : body.UserID.Trim();
                    var member = store.UserById(memberId);
                    if (member == null) return Api.Fail("Member not found.");
                    if (member.ChapterId != meeting.ChapterId)
                        return Api.Fail(memberId == me ? "This meeting is not of your chapter." : "This member is not of the meeting's chapter.");
                    if (!Allowed(store.UserById(me), meeting.ChapterId, AttendanceRoles))
                    {
                        if (memberId != me) return Api.Fail("Only the chapter's president or attendance manager can set another member's attendance.");
                        if (mark != "P") return Api.Fail("You can only mark yourself present.");
                    }
                    var a = store.Attendances.FirstOrDefault(x => x.MeetingId == meeting.MeetingId && x.UserId == memberId);
                    if (a != null && a.Mark == mark) return Api.Ok(false);
                    if (a == null) store.Attendances.Add(a = new Attendance { MeetingId = meeting.MeetingId, UserId = memberId });
                    a.Mark = mark;
                    a.MarkedBy = me;
                    a.MarkedAt = Store.Now();
                    a.Latitude = body.Latitude;
                    a.Longitude = body.Longitude;
                    return Api.Ok(true);
                }
            });

            app.MapGet("/Attendance/GetUSersWithAttendanceOnChapter_Mobile", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                lock (store.Gate)
                {
                    var meeting = int.TryParse(q["MeetingID"].ToString(), out int meetingId)
                        ? store.Meetings.FirstOrDefault(m => m.MeetingId == meetingId) : null;
                    if (meeting == null) return Api.Fail("Meeting not found.");
                    var chapter = Find(store, q["ChapterId"].ToString());
                    if (chapter == null) return Api.Fail("Chapter not found.");
                    if (meeting.ChapterId != chapter.ChapterId) return Api.Fail("This meeting is not of that chapter.");
                    var asker = store.UserById(Api.UserId(ctx));
                    if (!OwnOrAdmin(asker, chapter.ChapterId))
                        return Api.Fail("You can see the attendance of your own chapter only.");
                    var rows = store.Users.Where(u => u.ChapterId == chapter.ChapterId)
                        .OrderBy(u => u.Name, StringComparer.OrdinalIgnoreCase)
                        .Select(u => new
                        {
                            u.Name,
                            MeetingID = meeting.MeetingId,
                            Attendance = store.Attendances.FirstOrDefault(a => a.MeetingId == meeting.MeetingId && a.UserId == u.Id)?.Mark,
                            UserID = u.Id,
                            u.CompanyName,
                            ProfileUrl = u.ProfileImage ?? ""
                        }).ToList();
                    return Api.Ok(rows);
                }
            });
        }

        /// <summary>The value a meeting's QR code carries: Base64 of the UTF-8 text "MeetingId-ChapterId".</summary>
        public static string QrCode(Meeting m)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes($"{m.MeetingId}-{m.ChapterId}"));
        }

        /// <summary>The app's Meeting.</summary>
        static object MeetingRow(Meeting m)
        {
            return new { m.MeetingId, m.ChapterId, m.MeetingDate, m.StreetAddress, m.City, m.State, m.IsFinished, QRCode = QrCode(m) };
        }

        /// <summary>The app's Chapter.</summary>
        static object ChapterRow(Store store, Chapter c)
        {
            return new
            {
                c.ChapterId, Name = c.ChapterName, c.ChapterStartDate,
                NoOfMember = store.Users.Count(u => u.ChapterId == c.ChapterId).ToString(CultureInfo.InvariantCulture),
                c.CityId, CityName = c.City
            };
        }

        /// <summary>The app's ChapterDashboard for (from, to]; period is its TimePeriod (none for a chosen range).</summary>
        static object DashboardRow(Store store, Chapter c, DateTime from, DateTime to, int? period)
        {
            var f = Count(store, c.ChapterId, from, to);
            if (period == null) return new { f.H2H, f.Visitor, f.BusinessClosed, f.ReferralsPassed, From = from, To = to };
            return new { f.H2H, f.Visitor, f.BusinessClosed, f.ReferralsPassed, TimePeriod = period.Value, From = from, To = to };
        }

        /// <summary>The app's PreviewWeekClose: the last close (else the charter date) and the figures since, as text.</summary>
        static object Preview(Store store, Chapter c)
        {
            var since = LastCloseTime(store, c);
            var f = Count(store, c.ChapterId, since, Store.Now());
            return new
            {
                WeekCloseLastTime = since,
                H2H = f.H2H.ToString(CultureInfo.InvariantCulture),
                Visitor = f.Visitor.ToString(CultureInfo.InvariantCulture),
                BusinessPassed = f.BusinessClosed.ToString(CultureInfo.InvariantCulture),
                RefferalPassed = f.ReferralsPassed.ToString(CultureInfo.InvariantCulture)
            };
        }

        /// <summary>The chapter's figures in (from, to]: referral slips its members gave, the amount of their thank-you
        /// slips (a slip counts for the giver's chapter when he gave it). A time that reaches now takes in every later slip
        /// too (one given in the second of a week close is dated a second after it). Heart-to-hearts and visitors: Visitors.cs.</summary>
        public static Figures Count(Store store, int chapterId, DateTime from, DateTime to)
        {
            if (to >= Store.Now()) to = DateTime.MaxValue;
            bool In(Slip s) => s.ChapterId == chapterId && s.CreatedDate > from && s.CreatedDate <= to;
            return new Figures(Visitors.H2hCount(store, chapterId, from, to), Visitors.VisitorCount(store, chapterId, from, to), store.BusinessSlips.Where(In).Sum(b => b.Amount), store.Referrals.Count(In));
        }

        static List<WeekClose> Closes(Store store, int chapterId)
        {
            return store.WeekCloses.Where(w => w.ChapterId == chapterId).OrderBy(w => w.ClosedAt).ToList();
        }

        static DateTime LastCloseTime(Store store, Chapter c)
        {
            var closes = Closes(store, c.ChapterId);
            return closes.Count > 0 ? closes[^1].ClosedAt : c.ChapterStartDate;
        }

        /// <summary>Date of a new record of chapterId (a slip, heart-to-heart, visitor): now, but after that chapter's
        /// last week close, so it falls in the open week.</summary>
        internal static DateTime NewDate(Store store, int chapterId)
        {
            return Store.NowAfter(store.WeekCloses.Where(w => w.ChapterId == chapterId).Select(w => w.ClosedAt).DefaultIfEmpty(DateTime.MinValue).Max());
        }

        /// <summary>The chapter's current meeting: its earliest unfinished one, or null.</summary>
        internal static Meeting Current(Store store, int chapterId)
        {
            return store.Meetings.Where(m => m.ChapterId == chapterId && !m.IsFinished)
                .OrderBy(m => m.MeetingDate).ThenBy(m => m.MeetingId).FirstOrDefault();
        }

        /// <summary>The chapter of that id (as query text), or null.</summary>
        internal static Chapter Find(Store store, string chapterIdText)
        {
            return int.TryParse(chapterIdText, out int chapterId) ? store.Chapters.FirstOrDefault(c => c.ChapterId == chapterId) : null;
        }

        /// <summary>True if user has one of the roles (flags) for chapterId: Admin for any chapter, the others for their own.</summary>
        internal static bool Allowed(User user, int chapterId, int roles)
        {
            return user != null && ((user.UserRole & Admin) != 0 || (user.ChapterId == chapterId && (user.UserRole & roles) != 0));
        }

        /// <summary>True if user is of chapterId, or Admin (any chapter).</summary>
        internal static bool OwnOrAdmin(User user, int chapterId)
        {
            return user.ChapterId == chapterId || (user.UserRole & Admin) != 0;
        }

        static DateTime Later(DateTime a, DateTime b)
        {
            return a > b ? a : b;
        }

        /// <summary>Reads the day of "MM-dd-yyyy[ hh:mm:ss]" (as the app's history sends it) or of an ISO date, as UTC midnight.</summary>
        public static bool TryDay(string text, out DateTime day)
        {
            string[] formats = { "MM-dd-yyyy hh:mm:ss", "MM-dd-yyyy HH:mm:ss", "MM-dd-yyyy", "M-d-yyyy" };
            if (!DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out day)
                && !DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out day))
                return false;
            day = DateTime.SpecifyKind(day.Date, DateTimeKind.Utc);
            return true;
        }
    }
}
