// Chapter report routes of the replacement of the app's API server (written for this project), as the app's
// ChapterService calls them: the report of every chapter together (SOLVETRAReportActivity, from My Chapter) and the
// mailing of a chapter's report for chosen days (SOLVETRAHistoryActivity, from week close). The figures are those of
// Chapters.Count: H2H the heart-to-hearts the chapters' members recorded, Visitor their visitors confirmed as having
// come, BusinessClosed the amounts of their thank-you slips, ReferralsPassed the referral slips they gave. There is no
// mail gateway: the mail goes to the server's log, and the answer says to whom it went.
//
//   GET /Chapter/AllReport                           the app's SolvetraAllReport, as text: the figures of every chapter
//                                                    over all time, MemberCount the members, ChapterCount the chapters
//   GET /Chapter/SendDashboardReport?ChapterId=N&From=yyyy-MM-dd&To=yyyy-MM-dd   mails the chapter's figures for those
//                                                    whole days to the asker (a member of that chapter, or Admin) ->
//                                                    the text of what was mailed and to whom
using System;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public static class Reports
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/Chapter/AllReport", () =>
            {
                lock (store.Gate)
                {
                    var all = store.Chapters.Select(c => Chapters.Count(store, c.ChapterId, DateTime.MinValue, DateTime.MaxValue)).ToList();
                    string Text(double n) => n.ToString(CultureInfo.InvariantCulture);
                    return Api.Ok(new
                    {
                        H2H = Text(all.Sum(f => f.H2H)), Visitor = Text(all.Sum(f => f.Visitor)),
                        BusinessClosed = Text(all.Sum(f => f.BusinessClosed)), ReferralsPassed = Text(all.Sum(f => f.ReferralsPassed)),
                        MemberCount = Text(store.Users.Count), ChapterCount = Text(store.Chapters.Count)
                    });
                }
            });

            app.MapGet("/Chapter/SendDashboardReport", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                if (!Chapters.TryDay(q["From"].ToString().Trim(), out var from)) return Api.Fail("From is not a valid date.");
                if (!Chapters.TryDay(q["To"].ToString().Trim(), out var to)) return Api.Fail("To is not a valid date.");
                if (to < from) return Api.Fail("From must not be after To.");
                lock (store.Gate)
                {
                    var chapter = Chapters.Find(store, q["ChapterId"].ToString());
                    if (chapter == null) return Api.Fail("Chapter not found.");
                    var asker = store.UserById(Api.UserId(ctx));
                    if (!Chapters.OwnOrAdmin(asker, chapter.ChapterId))
                        return Api.Fail("You can mail the report of your own chapter only.");
                    if (string.IsNullOrWhiteSpace(asker.Email)) return Api.Fail("Your profile has no email address to mail the report to.");
                    var f = Chapters.Count(store, chapter.ChapterId, from, to.AddDays(1));
                    string text = string.Format(CultureInfo.InvariantCulture,
                        "{0} from {1:dd MMM yyyy} to {2:dd MMM yyyy}: heart to hearts {3}, visitors {4}, business closed {5}, referrals passed {6}. Mailed to {7}.",
                        chapter.ChapterName, from, to, f.H2H, f.Visitor, f.BusinessClosed, f.ReferralsPassed, asker.Email);
                    Console.WriteLine("mail to " + asker.Email + ": " + text);
                    return Api.Ok(text);
                }
            });
        }
    }
}
