// Testimonial routes of the replacement of the app's API server (written for this project), as the app's
// TestimonialService calls them. The writer is the signed-in member; the receiver (MemberUserId) any other member. A new
// or changed testimonial waits for approval (IsConfirmed, the app's TestimonialState: 0 WaitingforApprove, 1 Approved,
// 2 Declined); the President 64 of the chapter it was written in (the app shows him the approve and decline buttons)
// approves or declines it, once, unless he wrote it; only the writer changes it (not once declined; a change waits
// again) or deletes it. A member sees the testimonials he wrote or received, a President also his chapter's.
// In a row MemberUserId/MemberUserName/MemberProfileUrl are always the receiver, CreatedBy/FromMemberUserName/
// MemberFromProfileUrl the writer (the app's tabs filter on CreatedBy and MemberUserId); CanEdit is true for the writer
// unless declined; Status/StatusColor show IsConfirmed. Date is the day the writer chose, "yyyy-MM-ddT00:00:00Z";
// MeetingDate the first finished meeting of the writer's chapter after it was written (the list's date groups), null
// while there is none (the app's "upcoming" group). Lists are newest Date first.
//
//   GET    /Testimonial[?IsConfirmed=True|False][&Type=T]   list of the app's Testimonial: IsConfirmed True (the
//                                        default, what the app's list asks) every state, False only those waiting for
//                                        approval; Type (the app's TestimonialType, not sent by the app) 0 MyGiven or
//                                        2 Given: written by me, 1 MyReceive or 3 Receive: received, 4 Chapter or none: both,
//                                        and for a President his chapter's
//   GET    /Testimonial?TestimonialId=N&IsConfirmed=B   that testimonial as a one-element list (IsConfirmed is not a
//                                        filter here); an empty list when it no longer exists
//   POST   /Testimonial                  Testimonial {TestimonialId, MemberUserId, Date, Description, PDFUrl, IsConfirmed}:
//                                        TestimonialId 0 writes a new one (IsConfirmed ignored: it waits); the writer's
//                                        post of an own one changes it; the President's post with IsConfirmed 1 or 2
//                                        answers it (other fields ignored) -> the row
//   DELETE /Testimonial?TestimonialId=N  own (written) ones only -> the id
// PDFUrl is an address or name POST /UploadMedia (Feed.cs) gave; the member picker uses GET /Chapter/Member (Members.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    /// <summary>A testimonial FromUserId wrote for ToUserId. IsConfirmed is the app's TestimonialState; Date the day the
    /// writer chose (UTC midnight); CreatedDate UTC, whole seconds; ChapterId the writer's chapter when he wrote it.</summary>
    public class Testimonial
    {
        public int TestimonialId { get; set; }
        public string FromUserId { get; set; }
        public string ToUserId { get; set; }
        public int ChapterId { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public string PDFUrl { get; set; } = "";
        public int IsConfirmed { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public partial class Store
    {
        public List<Testimonial> Testimonials { get; set; } = new List<Testimonial>();
    }

    /// <summary>Body of POST /Testimonial: the app's Testimonial (names, urls, CanEdit, Status... are not read).</summary>
    public class TestimonialRequest
    {
        public int TestimonialId { get; set; }
        public string MemberUserId { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public string PDFUrl { get; set; }
        public int IsConfirmed { get; set; }
    }

    public static class Testimonials
    {
        const int Waiting = 0, Approved = 1, Declined = 2;
        static readonly string[] StateNames = { "Pending", "Approved", "Declined" };
        static readonly string[] StateColors = { "#FB8C00", "#1B5E20", "#E53935" };

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/Testimonial", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string me = Api.UserId(ctx);
                string confirmedText = q["IsConfirmed"].ToString().Trim(), typeText = q["Type"].ToString().Trim();
                bool confirmed = true;
                int type = 4;
                if (confirmedText != "" && !bool.TryParse(confirmedText, out confirmed)) return Api.Fail("IsConfirmed must be True or False.");
                lock (store.Gate)
                {
                    if (q["TestimonialId"].ToString() != "")
                    {
                        if (!int.TryParse(q["TestimonialId"].ToString(), out int id)) return Api.Fail("TestimonialId must be a number.");
                        var one = store.Testimonials.FirstOrDefault(t => t.TestimonialId == id);
                        if (one == null) return Api.Ok(new List<object>());
                        if (one.FromUserId != me && one.ToUserId != me && !PresidentOf(store, me, one.ChapterId))
                            return Api.Fail("You can see only the testimonials you wrote or received.");
                        return Api.Ok(new List<object> { Row(store, one, me) });
                    }
                    if (typeText != "" && (!int.TryParse(typeText, out type) || type < 0 || type > 4))
                        return Api.Fail("Type must be 0 or 2 (given), 1 or 3 (received) or 4 (both).");
                    bool given = type != 1 && type != 3, received = type != 0 && type != 2;
                    return Api.Ok(store.Testimonials
                        .Where(t => ((given && t.FromUserId == me) || (received && t.ToUserId == me) || (given && received && PresidentOf(store, me, t.ChapterId)))
                            && (confirmed || t.IsConfirmed == Waiting))
                        .OrderByDescending(t => t.Date).ThenByDescending(t => t.TestimonialId).Select(t => Row(store, t, me)).ToList());
                }
            });

            app.MapPost("/Testimonial", async (HttpContext ctx) =>
            {
                var body = await Api.Body<TestimonialRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                if (body.IsConfirmed < Waiting || body.IsConfirmed > Declined)
                    return Api.Fail("IsConfirmed must be 0 (waiting for approval), 1 (approved) or 2 (declined).");
                lock (store.Gate)
                {
                    Testimonial t = null;
                    if (body.TestimonialId != 0)
                    {
                        t = store.Testimonials.FirstOrDefault(x => x.TestimonialId == body.TestimonialId);
                        if (t == null) return Api.Fail("Testimonial not found.");
                        if (t.FromUserId != me && PresidentOf(store, me, t.ChapterId) && body.IsConfirmed != Waiting)
                        {
                            // The President's answer (DetailTestimonialsActivity): only IsConfirmed is read.
                            if (t.IsConfirmed != Waiting) return Api.Fail($"This testimonial is already {StateNames[t.IsConfirmed].ToLowerInvariant()}.");
                            t.IsConfirmed = body.IsConfirmed;
                            return Api.Ok(Row(store, t, me));
                        }
                        if (t.FromUserId != me) return Api.Fail("Only the member who wrote a testimonial can change it.");
                        if (body.IsConfirmed != Waiting && body.IsConfirmed != t.IsConfirmed)
                            return Api.Fail("Only the chapter's President can approve or decline a testimonial.");
                        if (t.IsConfirmed == Declined) return Api.Fail("A declined testimonial can no longer be changed.");
                    }
                    // The app's own checks and wording (TestimonialsActivity.BtnSubmit_Click), and a real receiver and PDF.
                    string memberId = body.MemberUserId?.Trim() ?? "", description = body.Description?.Trim() ?? "", pdf = body.PDFUrl?.Trim() ?? "";
                    if (memberId == "") return Api.Fail("The member is missing.");
                    if (body.Date == default) return Api.Fail("The date is missing.");
                    if (description == "") return Api.Fail("The description is missing.");
                    if (store.UserById(memberId) == null) return Api.Fail("Member not found.");
                    if (memberId == me) return Api.Fail("You cannot give a testimonial to yourself.");
                    if (pdf != "" && !store.Media.ContainsKey(pdf.Substring(pdf.LastIndexOf('/') + 1)))
                        return Api.Fail("The attached PDF was not found; please attach it again.");
                    if (t == null)
                    {
                        t = new Testimonial
                        {
                            TestimonialId = store.Testimonials.Select(x => x.TestimonialId).DefaultIfEmpty(0).Max() + 1,
                            FromUserId = me, ChapterId = store.UserById(me).ChapterId, CreatedDate = Store.Now()
                        };
                        store.Testimonials.Add(t);
                    }
                    t.ToUserId = memberId;
                    t.Date = DateTime.SpecifyKind(body.Date.Date, DateTimeKind.Utc);
                    t.Description = description;
                    t.PDFUrl = pdf;
                    t.IsConfirmed = Waiting;
                    return Api.Ok(Row(store, t, me));
                }
            });

            Api.MapDeleteOwn(app, store, "/Testimonial", s => s.Testimonials, "TestimonialId", t => t.TestimonialId, t => t.FromUserId,
                "Testimonial not found.", "Only the member who wrote a testimonial can delete it.");
        }

        static bool PresidentOf(Store store, string me, int chapterId)
        {
            var user = store.UserById(me);
            return user != null && user.ChapterId == chapterId && (user.UserRole & Chapters.President) != 0;
        }

        /// <summary>The app's Testimonial as member me sees it.</summary>
        static object Row(Store store, Testimonial t, string me)
        {
            User from = store.UserById(t.FromUserId), to = store.UserById(t.ToUserId);
            var meeting = store.Meetings.Where(m => m.ChapterId == t.ChapterId && m.IsFinished && m.MeetingDate > t.CreatedDate)
                .OrderBy(m => m.MeetingDate).FirstOrDefault();
            return new
            {
                t.PDFUrl, t.TestimonialId, MemberUserId = t.ToUserId, MemberUserName = to?.Name ?? "", t.Date, t.Description,
                CanEdit = t.FromUserId == me && t.IsConfirmed != Declined, t.IsConfirmed, FromMemberUserName = from?.Name ?? "",
                StatusColor = StateColors[t.IsConfirmed], Status = StateNames[t.IsConfirmed], MemberFromProfileUrl = from?.ProfileImage ?? "",
                MemberProfileUrl = to?.ProfileImage ?? "", CreatedBy = t.FromUserId, MeetingDate = meeting?.MeetingDate, t.CreatedDate
            };
        }
    }
}
