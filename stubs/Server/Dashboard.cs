// The signed-in member's own dashboard and activity log, routes of the replacement of the app's API server (written
// for this project), as the app's UserService calls them (FilterMyDashboardActivity, ReceivedFragment). Computed from
// the stored records: referral and thank-you slips (Slips.cs), heart-to-hearts and visitors (Visitors.cs),
// testimonials (Testimonials.cs), meetings and attendance (Chapters.cs). Times are UTC "yyyy-MM-ddTHH:mm:ssZ".
// Periods (the app's DashboardType), records dated in (From, To], as Slips.cs has them: 1 CurrentWeek since the
// member's chapter's last week close (none: its charter date), 2 LastWeek the last closed week (none closed: the last
// 7 days), 3 Month and 4 Year this calendar month and year, 5 LifeTime, 6 Custom whole days (yyyy-MM-dd, MM-dd-yyyy[
// hh:mm:ss] or ISO). A time that reaches now takes in every later record.
// The member's figures (the app's UserDashboard, counts as text): H2H his heart-to-hearts (created or with him, by
// CreatedDate, as GET /H2h lists them), Visitor the visitors he invited (by CreatedDate), ReferralsGiven/Received the
// referral slips he gave/received, BusinessGiven/Received the amounts of the thank-you slips he gave/received; besides
// (not in the app's model): TestimonialsGiven/Received (by CreatedDate), Meetings his chapter's meetings dated in the
// time that are finished or that he is marked for, and his marks there Present (P), Absent (A), Substitute (S),
// Medical (M), Late (L); TimePeriod, From and To (an open end: now).
// The activity log (the app's LogActivityItem): his heart-to-hearts (ActivityType 1), thank-you slips (2),
// testimonials (3) and referral slips (4), LogType 0 Given (he created, gave or wrote it) or 1 Received, Name the other
// member, RefId the record's id (what the detail screens ask for), CreatedDate; besides TimePeriod 1 this week, 2 last
// week, 0 before. Newest first. Visitors are not in the log (the app has no activity type for them).
//
//   GET /User/Dashboard[?TimePeriod=P]          list of the app's UserDashboard: one row per TimePeriod 1 to 5 (or only P)
//   GET /User/Dashboard?From=D&To=D             a one-element list for those whole days (either end may be left out;
//                                               TimePeriod 6), as FilterMyDashboardActivity asks (yyyy-MM-dd)
//   GET /User/LogActivity[?UserDashboardTimePeriod=P[&StartDate=D&EndDate=D]]   list of LogActivityItem; the default
//                                               is this week and last week (the app's log tabs)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class Dashboard
    {
        const int CurrentWeek = 1, LastWeek = 2, Month = 3, Year = 4, LifeTime = 5, Custom = 6;
        const int H2h = 1, BusinessSlip = 2, Testimonial = 3, Referral = 4, Given = 0, Received = 1;
        static readonly DateTime Start = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/User/Dashboard", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string me = Api.UserId(ctx);
                string fromText = q["From"].ToString().Trim(), toText = q["To"].ToString().Trim(), periodText = q["TimePeriod"].ToString().Trim();
                int only = 0;
                if (periodText != "" && (!int.TryParse(periodText, out only) || only < CurrentWeek || only > LifeTime))
                    return Api.Fail("TimePeriod must be 1 (current week) to 5 (lifetime).");
                lock (store.Gate)
                {
                    var u = store.UserById(me);
                    if (fromText != "" || toText != "")
                    {
                        string error = Period(store, u, Custom, fromText == "" ? null : fromText, toText == "" ? null : toText, out var from, out var to);
                        if (error != null) return Api.Fail(error.Replace("StartDate", "From").Replace("EndDate", "To"));
                        return Api.Ok(new List<object> { Row(store, u, Custom, from, to) });
                    }
                    var rows = new List<object>();
                    for (int p = CurrentWeek; p <= LifeTime; p++)
                        if (only == 0 || only == p)
                        {
                            Period(store, u, p, null, null, out var from, out var to);
                            rows.Add(Row(store, u, p, from, to));
                        }
                    return Api.Ok(rows);
                }
            });

            app.MapGet("/User/LogActivity", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string me = Api.UserId(ctx);
                string periodText = q["UserDashboardTimePeriod"].ToString().Trim();
                int period = 0;
                if (periodText != "" && (!int.TryParse(periodText, out period) || period < CurrentWeek || period > Custom))
                    return Api.Fail("UserDashboardTimePeriod must be 1 (current week) to 6 (custom).");
                lock (store.Gate)
                {
                    var u = store.UserById(me);
                    Period(store, u, CurrentWeek, null, null, out var weekFrom, out _);
                    Period(store, u, LastWeek, null, null, out var lastFrom, out var lastTo);
                    DateTime from = lastFrom < weekFrom ? lastFrom : weekFrom, to = DateTime.MaxValue;
                    if (period != 0)
                    {
                        string error = Period(store, u, period, q["StartDate"].ToString().Trim(), q["EndDate"].ToString().Trim(), out from, out to);
                        if (error != null) return Api.Fail(error);
                    }
                    var items = new List<(DateTime Date, string Other, int Type, int Id, int Log)>();
                    items.AddRange(store.HeartToHearts.Where(h => h.CreatedBy == me || h.MemberUserId == me)
                        .Select(h => (h.CreatedDate, h.CreatedBy == me ? h.MemberUserId : h.CreatedBy, H2h, h.H2hId, h.CreatedBy == me ? Given : Received)));
                    items.AddRange(store.BusinessSlips.Where(b => b.FromUserId == me || b.ToUserId == me)
                        .Select(b => (b.CreatedDate, b.FromUserId == me ? b.ToUserId : b.FromUserId, BusinessSlip, b.BusinessSlipId, b.FromUserId == me ? Given : Received)));
                    items.AddRange(store.Testimonials.Where(t => t.FromUserId == me || t.ToUserId == me)
                        .Select(t => (t.CreatedDate, t.FromUserId == me ? t.ToUserId : t.FromUserId, Testimonial, t.TestimonialId, t.FromUserId == me ? Given : Received)));
                    items.AddRange(store.Referrals.Where(r => r.FromUserId == me || r.ToUserId == me)
                        .Select(r => (r.CreatedDate, r.FromUserId == me ? r.ToUserId : r.FromUserId, Referral, r.ReferralId, r.FromUserId == me ? Given : Received)));
                    return Api.Ok(items.Where(i => i.Date > from && i.Date <= to).OrderByDescending(i => i.Date).ThenByDescending(i => i.Type).ThenByDescending(i => i.Id)
                        .Select(i => new
                        {
                            CreatedDate = i.Date, Name = store.UserById(i.Other)?.Name ?? "", ActivityType = i.Type, RefId = i.Id, LogType = i.Log,
                            TimePeriod = i.Date > weekFrom ? CurrentWeek : i.Date > lastFrom && i.Date <= lastTo ? LastWeek : 0
                        }).ToList());
                }
            });
        }

        /// <summary>The app's UserDashboard of member u for (from, to] (see the header).</summary>
        static object Row(Store store, User u, int period, DateTime from, DateTime to)
        {
            string me = u.Id;
            bool In(DateTime t) => t > from && t <= to;
            string Text(double n) => n.ToString(CultureInfo.InvariantCulture);
            var meetings = store.Meetings.Where(m => m.ChapterId == u.ChapterId && In(m.MeetingDate)).Select(m => m.MeetingId).ToHashSet();
            var marks = store.Attendances.Where(a => a.UserId == me && meetings.Contains(a.MeetingId)).ToList();
            int Marked(string mark) => marks.Count(a => a.Mark == mark);
            return new
            {
                H2H = Text(store.HeartToHearts.Count(h => (h.CreatedBy == me || h.MemberUserId == me) && In(h.CreatedDate))),
                Visitor = Text(store.Visitors.Count(v => v.InvitedById == me && In(v.CreatedDate))),
                ReferralsReceived = Text(store.Referrals.Count(r => r.ToUserId == me && In(r.CreatedDate))),
                ReferralsGiven = Text(store.Referrals.Count(r => r.FromUserId == me && In(r.CreatedDate))),
                BusinessReceived = Text(store.BusinessSlips.Where(b => b.ToUserId == me && In(b.CreatedDate)).Sum(b => b.Amount)),
                BusinessGiven = Text(store.BusinessSlips.Where(b => b.FromUserId == me && In(b.CreatedDate)).Sum(b => b.Amount)),
                TimePeriod = period,
                TestimonialsGiven = store.Testimonials.Count(t => t.FromUserId == me && In(t.CreatedDate)),
                TestimonialsReceived = store.Testimonials.Count(t => t.ToUserId == me && In(t.CreatedDate)),
                Meetings = store.Meetings.Count(m => meetings.Contains(m.MeetingId) && (m.IsFinished || marks.Any(a => a.MeetingId == m.MeetingId))),
                Present = Marked("P"), Absent = Marked("A"), Substitute = Marked("S"), Medical = Marked("M"), Late = Marked("L"),
                From = from, To = to == DateTime.MaxValue ? Store.Now() : to
            };
        }

        /// <summary>The time (from, to] of a DashboardType for member u, as Slips.cs has it; for Custom the days startText
        /// to endText (null: open end). An error message or null.</summary>
        internal static string Period(Store store, User u, int period, string startText, string endText, out DateTime from, out DateTime to)
        {
            var now = Store.Now();
            from = Start;
            to = DateTime.MaxValue;
            var closes = store.WeekCloses.Where(w => w.ChapterId == u.ChapterId).Select(w => w.ClosedAt).OrderBy(t => t).ToList();
            var chapter = store.Chapters.FirstOrDefault(c => c.ChapterId == u.ChapterId);
            switch (period)
            {
                case CurrentWeek:
                    from = closes.Count > 0 ? closes[^1] : chapter?.ChapterStartDate ?? Start;
                    break;
                case LastWeek:
                    if (closes.Count > 0) to = closes[^1];
                    from = closes.Count > 1 ? closes[^2] : (closes.Count > 0 ? to : now).AddDays(-7);
                    break;
                case Month:
                    from = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
                    break;
                case Year:
                    from = new DateTime(now.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    break;
                case Custom:
                    if (startText != null && !Chapters.TryDay(startText, out from)) return "StartDate is not a valid date.";
                    if (endText != null)
                    {
                        if (!Chapters.TryDay(endText, out to)) return "EndDate is not a valid date.";
                        to = to.AddDays(1);
                    }
                    if (to <= from) return "StartDate must not be after EndDate.";
                    if (to >= now) to = DateTime.MaxValue;
                    break;
            }
            return null;
        }
    }
}
