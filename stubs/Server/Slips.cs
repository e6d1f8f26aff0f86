// Referral slip and thank-you (business) slip routes of the replacement of the app's API server (written for this
// project), as the app's ReferralService and BusinessSlipService call them. The giver is the signed-in member; the
// receiver (MemberUserId) any other member. A member sees the slips he gave or received; only the giver changes or
// deletes one. In a row, MemberUserId/MemberUserName is the other member (the giver sees the receiver, the receiver
// the giver), CanEdit is true for the giver, FromUserId/ToUserId say who gave it to whom. Times are UTC
// "yyyy-MM-ddTHH:mm:ssZ"; a new slip is dated now, but after its chapter's last week close (it falls in the open week).
// List filters (only the dashboard's detail lists send Type, MyDashboardDetailActivity): Type 1 received (the app's
// TypeDashboardThankYou.MyAllThankYou / TypeDashboardBusinessRefferal.MyBusiness, sent for the Referral received and
// Business received tiles), 2 given (AllThankYouCreatedForMe / CreatedForMe, sent for the given tiles), none both;
// UserDashboardTimePeriod (the app's DashboardType), slips dated in (From, To]: 1 CurrentWeek since the member's
// chapter's last week close (none: its charter date), 2 LastWeek the last closed week as /Chapter/Dashboard has it (none
// closed: the last 7 days), 3 Month and 4 Year this calendar month and year, 5 LifeTime, 6 Custom from StartDate's day
// to the end of EndDate's day (MM-dd-yyyy[ hh:mm:ss] or ISO). A time that reaches now takes in every later slip, as
// Chapters.Count does. Lists are newest first.
//
//   GET    /Referral[?Type=T][&UserDashboardTimePeriod=P[&StartDate=D&EndDate=D]]   list of the app's Referral
//   GET    /Referral?ReferralId=N        that slip as a one-element list (other filters are ignored)
//   POST   /Referral                     Referral {MemberUserId, ContactName, ContactNo, Email, BusinessType, Address,
//                                        Description}: ReferralId 0 gives a new slip, else changes an own one -> the row
//   DELETE /Referral?ReferralId=N        own (given) slips only -> the id
//   GET    /BusinessSlip[?Type=T][&UserDashboardTimePeriod=P[&StartDate=D&EndDate=D]]   list of the app's BusinessSlip
//   GET    /BusinessSlip?BusinessSlipId=N   that slip as a one-element list (other filters are ignored)
//   POST   /BusinessSlip                 BusinessSlip {MemberUserId, Amount > 0, BusinessType 1 new | 2 repeat,
//                                        ReferenceType 1 inside | 2 outside | 3 tier 3}: BusinessSlipId 0 gives a new
//                                        slip, else changes an own one -> the row
//   DELETE /BusinessSlip?BusinessSlipId=N   own (given) slips only -> the id
// The member pickers of the slip forms use GET /Chapter/Member (Members.cs) and GET /Chapter (Chapters.cs).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    /// <summary>Body of POST /Referral: the app's Referral (CanEdit, MemberUserName and CreatedDate are not read).</summary>
    public class ReferralRequest
    {
        public int ReferralId { get; set; }
        public string MemberUserId { get; set; }
        public string ContactName { get; set; }
        public string ContactNo { get; set; }
        public string Email { get; set; }
        public int BusinessType { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }
    }

    /// <summary>Body of POST /BusinessSlip: the app's BusinessSlip (CanEdit, MemberUserName and CreatedDate are not read).</summary>
    public class BusinessSlipRequest
    {
        public int BusinessSlipId { get; set; }
        public string MemberUserId { get; set; }
        public double Amount { get; set; }
        public int BusinessType { get; set; }
        public int ReferenceType { get; set; }
    }

    public static class Slips
    {
        const int Received = 1, Given = 2;
        const int CurrentWeek = 1, Custom = 6;

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/Referral", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var one = Api.One(q, "ReferralId", store.Referrals, r => r.ReferralId, r => r.FromUserId == me || r.ToUserId == me,
                        r => ReferralRow(store, r, me), "Referral slip not found.", "You can see only the referral slips you gave or received.");
                    if (one != null) return one;
                    var keep = Filter(store, q, me, out string error);
                    if (keep == null) return Api.Fail(error);
                    return Api.Ok(store.Referrals.Where(r => keep(r)).OrderByDescending(r => r.CreatedDate).ThenByDescending(r => r.ReferralId)
                        .Select(r => ReferralRow(store, r, me)).ToList());
                }
            });

            app.MapPost("/Referral", async (HttpContext ctx) =>
            {
                var body = await Api.Body<ReferralRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                string contactName = body.ContactName?.Trim() ?? "", contactNo = body.ContactNo?.Trim() ?? "", email = body.Email?.Trim() ?? "";
                // The app's own checks and wording (ReferralSlipActivity.BtnSubmit_Click).
                if (string.IsNullOrWhiteSpace(body.MemberUserId)) return Api.Fail("Please choose a member.");
                if (contactName == "") return Api.Fail("Please enter the contact name.");
                if (contactNo != "" && (!Regex.IsMatch(contactNo, @"^[0-9+() -]+$") || contactNo.Count(char.IsDigit) < 10))
                    return Api.Fail("Please enter a mobile number of at least 10 digits.");
                if (email != "" && !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return Api.Fail("Please enter a valid email address.");
                if (body.BusinessType < 1 || body.BusinessType > 3) return Api.Fail("BusinessType must be 1 (inside), 2 (outside) or 3 (tier 3).");
                lock (store.Gate)
                {
                    string error = ReceiverError(store, body.MemberUserId, me, "referral slip");
                    if (error != null) return Api.Fail(error);
                    Referral r;
                    if (body.ReferralId == 0)
                    {
                        r = New(store, new Referral { ReferralId = store.Referrals.Select(x => x.ReferralId).DefaultIfEmpty(0).Max() + 1 }, me);
                        store.Referrals.Add(r);
                    }
                    else
                    {
                        r = store.Referrals.FirstOrDefault(x => x.ReferralId == body.ReferralId);
                        if (r == null) return Api.Fail("Referral slip not found.");
                        if (r.FromUserId != me) return Api.Fail("Only the member who gave a referral slip can change it.");
                    }
                    r.ToUserId = body.MemberUserId.Trim();
                    r.ContactName = contactName;
                    r.ContactNo = contactNo;
                    r.Email = email;
                    r.BusinessType = body.BusinessType;
                    r.Address = body.Address?.Trim() ?? "";
                    r.Description = body.Description?.Trim() ?? "";
                    return Api.Ok(ReferralRow(store, r, me));
                }
            });

            Api.MapDeleteOwn(app, store, "/Referral", s => s.Referrals, "ReferralId", r => r.ReferralId, r => r.FromUserId,
                "Referral slip not found.", "Only the member who gave a referral slip can delete it.");

            app.MapGet("/BusinessSlip", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var one = Api.One(q, "BusinessSlipId", store.BusinessSlips, b => b.BusinessSlipId, b => b.FromUserId == me || b.ToUserId == me,
                        b => BusinessRow(store, b, me), "Thank-you slip not found.", "You can see only the thank-you slips you gave or received.");
                    if (one != null) return one;
                    var keep = Filter(store, q, me, out string error);
                    if (keep == null) return Api.Fail(error);
                    return Api.Ok(store.BusinessSlips.Where(b => keep(b)).OrderByDescending(b => b.CreatedDate).ThenByDescending(b => b.BusinessSlipId)
                        .Select(b => BusinessRow(store, b, me)).ToList());
                }
            });

            app.MapPost("/BusinessSlip", async (HttpContext ctx) =>
            {
                var body = await Api.Body<BusinessSlipRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                // The app's own checks and wording (ThankYouSlipActivity.BtnSubmit_Click), and a positive amount.
                if (string.IsNullOrWhiteSpace(body.MemberUserId)) return Api.Fail("Please select the member.");
                if (!double.IsFinite(body.Amount) || body.Amount <= 0) return Api.Fail("The amount must be more than 0.");
                if (body.BusinessType < 1 || body.BusinessType > 2) return Api.Fail("BusinessType must be 1 (new) or 2 (repeat).");
                if (body.ReferenceType < 1 || body.ReferenceType > 3) return Api.Fail("ReferenceType must be 1 (inside), 2 (outside) or 3 (tier 3).");
                lock (store.Gate)
                {
                    string error = ReceiverError(store, body.MemberUserId, me, "thank-you slip");
                    if (error != null) return Api.Fail(error);
                    BusinessSlip b;
                    if (body.BusinessSlipId == 0)
                    {
                        b = New(store, new BusinessSlip { BusinessSlipId = store.BusinessSlips.Select(x => x.BusinessSlipId).DefaultIfEmpty(0).Max() + 1 }, me);
                        store.BusinessSlips.Add(b);
                    }
                    else
                    {
                        b = store.BusinessSlips.FirstOrDefault(x => x.BusinessSlipId == body.BusinessSlipId);
                        if (b == null) return Api.Fail("Thank-you slip not found.");
                        if (b.FromUserId != me) return Api.Fail("Only the member who gave a thank-you slip can change it.");
                    }
                    b.ToUserId = body.MemberUserId.Trim();
                    b.Amount = body.Amount;
                    b.BusinessType = body.BusinessType;
                    b.ReferenceType = body.ReferenceType;
                    return Api.Ok(BusinessRow(store, b, me));
                }
            });

            Api.MapDeleteOwn(app, store, "/BusinessSlip", s => s.BusinessSlips, "BusinessSlipId", b => b.BusinessSlipId, b => b.FromUserId,
                "Thank-you slip not found.", "Only the member who gave a thank-you slip can delete it.");
        }

        /// <summary>Why memberUserId cannot receive a slip from me, or null.</summary>
        static string ReceiverError(Store store, string memberUserId, string me, string what)
        {
            var u = store.UserById(memberUserId.Trim());
            if (u == null) return "Member not found.";
            return u.Id == me ? $"You cannot give a {what} to yourself." : null;
        }

        /// <summary>A new slip of giver me: his chapter, dated now but after that chapter's last week close.</summary>
        static T New<T>(Store store, T slip, string me) where T : Slip
        {
            slip.FromUserId = me;
            slip.ChapterId = store.UserById(me).ChapterId;
            slip.CreatedDate = Chapters.NewDate(store, slip.ChapterId);
            return slip;
        }

        /// <summary>The list query (Type, UserDashboardTimePeriod, StartDate, EndDate) as a test of member me's slips;
        /// null (and error) when the query is not valid.</summary>
        static Func<Slip, bool> Filter(Store store, IQueryCollection q, string me, out string error)
        {
            error = null;
            string typeText = q["Type"].ToString().Trim(), periodText = q["UserDashboardTimePeriod"].ToString().Trim();
            int type = 0, period = 0;
            if (typeText != "" && (!int.TryParse(typeText, out type) || (type != Given && type != Received)))
                error = "Type must be 1 (received) or 2 (given).";
            else if (periodText != "" && (!int.TryParse(periodText, out period) || period < CurrentWeek || period > Custom))
                error = "UserDashboardTimePeriod must be 1 (current week) to 6 (custom).";
            DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
            if (error == null && period != 0)
                error = Dashboard.Period(store, store.UserById(me), period, q["StartDate"].ToString().Trim(), q["EndDate"].ToString().Trim(), out from, out to);
            if (error != null) return null;
            return s => (type == Given ? s.FromUserId == me : type == Received ? s.ToUserId == me : s.FromUserId == me || s.ToUserId == me)
                && s.CreatedDate > from && s.CreatedDate <= to;
        }

        /// <summary>The app's Referral as member me sees it.</summary>
        static object ReferralRow(Store store, Referral r, string me)
        {
            string other = r.FromUserId == me ? r.ToUserId : r.FromUserId;
            return new
            {
                CanEdit = r.FromUserId == me, MemberUserName = store.UserById(other)?.Name ?? "", r.ContactName, r.ContactNo, r.Email,
                r.BusinessType, r.Address, r.Description, r.ReferralId, MemberUserId = other, r.CreatedDate, r.FromUserId, r.ToUserId
            };
        }

        /// <summary>The app's BusinessSlip as member me sees it.</summary>
        static object BusinessRow(Store store, BusinessSlip b, string me)
        {
            string other = b.FromUserId == me ? b.ToUserId : b.FromUserId;
            return new
            {
                CanEdit = b.FromUserId == me, MemberUserName = store.UserById(other)?.Name ?? "", b.Amount, b.BusinessType,
                b.ReferenceType, b.BusinessSlipId, MemberUserId = other, b.CreatedDate, b.FromUserId, b.ToUserId
            };
        }
    }
}
