// Specific ask routes of the replacement of the app's API server (written for this project), as the app's
// SpecifyAskService calls them. The asker is the signed-in member; an ask belongs to his chapter when he posts it.
// SpecifyAskType is the app's SpecificAskType: 1 specific ask (a contact: Name, Designation, Companyname and Location
// required), 2 offering, 3 general ask (those four are not kept); Comment is always required. IsCompleted is the app's
// MySpecificAskType (false Open, true Fulfilled); only the asker completes, changes or deletes his ask, and a completed
// ask no longer changes. In a row By is the asker (the app's By). UpdatedDate (UTC "yyyy-MM-ddTHH:mm:ssZ") is set at
// every change, at least one second after any other ask's, so the app's whole-second since/earlierThan paging neither
// skips nor repeats an ask. Lists are newest UpdatedDate first, at most Limit (20); since and earlierThan have no zone
// and are read as UTC (rows with UpdatedDate > since, < earlierThan).
//
//   GET    /SpecifyAsk[?since=T][&earlierThan=T]   the chapter's asks (AsksFragment): the open asks of the member's
//                                        chapter posted by other members (the app leaves out its own)
//   GET    /SpecifyAsk?SearchUserId=ME[&since=T][&earlierThan=T][&Type=0|1]   my asks (OpenCompletedFragment), open and
//                                        completed (the app splits them); Type (the app's MySpecificAskType, not sent
//                                        by the app) 0 only open, 1 only fulfilled; another member's id is refused
//   GET    /SpecifyAsk?SpecifyAskId=N    that ask as a one-element list (the asker's, or one of his chapter's)
//   POST   /SpecifyAsk                   SpecifyAsk {SpecifyAskId, SpecifyAskType, Name, Designation, Companyname,
//                                        Location, Comment, IsCompleted} (By, UpdatedDate not read): SpecifyAskId 0
//                                        posts a new open ask (IsCompleted ignored); the asker's post of an own open
//                                        ask changes it, IsCompleted true completes it -> the row
//   DELETE /SpecifyAsk?SpecifyAskId=N    own asks only -> the id
// Answering an ask ("Interested", "Can connect", "Happy to help") opens a chat with the asker (ChatService), not a call here.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    /// <summary>An ask UserId posted in his chapter ChapterId. SpecifyAskType is the app's SpecificAskType; the contact
    /// fields are null unless it is 1; CreatedDate and UpdatedDate are UTC, whole seconds.</summary>
    public class Ask
    {
        public int SpecifyAskId { get; set; }
        public string UserId { get; set; }
        public int ChapterId { get; set; }
        public int SpecifyAskType { get; set; }
        public string Name { get; set; }
        public string Designation { get; set; }
        public string Companyname { get; set; }
        public string Location { get; set; }
        public string Comment { get; set; }
        public bool IsCompleted { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
    }

    public partial class Store
    {
        public List<Ask> Asks { get; set; } = new List<Ask>();
    }

    /// <summary>Body of POST /SpecifyAsk: the app's SpecifyAsk (By and UpdatedDate are not read).</summary>
    public class AskRequest
    {
        public int SpecifyAskId { get; set; }
        public int SpecifyAskType { get; set; }
        public string Name { get; set; }
        public string Designation { get; set; }
        public string Companyname { get; set; }
        public string Location { get; set; }
        public string Comment { get; set; }
        public bool IsCompleted { get; set; }
    }

    public static class Asks
    {
        const int Specific = 1, GeneralAsk = 3, Limit = 20;

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/SpecifyAsk", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var user = store.UserById(me);
                    var one = Api.One(q, "SpecifyAskId", store.Asks, a => a.SpecifyAskId, a => a.UserId == me || a.ChapterId == user.ChapterId,
                        a => Row(store, a), "Ask not found.", "You can see only your own asks and those of your chapter.");
                    if (one != null) return one;
                    DateTime since = DateTime.MinValue, earlierThan = DateTime.MaxValue;
                    if (q["since"].ToString() != "" && !Api.TryTime(q["since"].ToString(), out since)) return Api.Fail("since is not a valid date.");
                    if (q["earlierThan"].ToString() != "" && !Api.TryTime(q["earlierThan"].ToString(), out earlierThan)) return Api.Fail("earlierThan is not a valid date.");
                    string searchUserId = q["SearchUserId"].ToString().Trim(), typeText = q["Type"].ToString().Trim();
                    int type = -1;
                    if (typeText != "" && (!int.TryParse(typeText, out type) || type < 0 || type > 1)) return Api.Fail("Type must be 0 (open) or 1 (fulfilled).");
                    IEnumerable<Ask> asks;
                    if (searchUserId != "")
                    {
                        if (searchUserId != me) return Api.Fail("You can list only your own asks.");
                        asks = store.Asks.Where(a => a.UserId == me && (type == -1 || a.IsCompleted == (type == 1)));
                    }
                    else asks = store.Asks.Where(a => a.UserId != me && user.ChapterId != 0 && a.ChapterId == user.ChapterId && !a.IsCompleted);
                    return Api.Ok(asks.Where(a => a.UpdatedDate > since && a.UpdatedDate < earlierThan)
                        .OrderByDescending(a => a.UpdatedDate).ThenByDescending(a => a.SpecifyAskId).Take(Limit).Select(a => Row(store, a)).ToList());
                }
            });

            app.MapPost("/SpecifyAsk", async (HttpContext ctx) =>
            {
                var body = await Api.Body<AskRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                string name = Api.Blank(body.Name), designation = Api.Blank(body.Designation), company = Api.Blank(body.Companyname),
                    location = Api.Blank(body.Location), comment = Api.Blank(body.Comment);
                if (body.SpecifyAskType < Specific || body.SpecifyAskType > GeneralAsk)
                    return Api.Fail("SpecifyAskType must be 1 (specific ask), 2 (offering) or 3 (general ask).");
                // The app's own checks and wording (SpecificAskActivity.BtnSubmit_Click).
                if (body.SpecifyAskType == Specific)
                {
                    if (name == null) return Api.Fail("Please enter the name.");
                    if (designation == null) return Api.Fail("Please enter the designation.");
                    if (company == null) return Api.Fail("Please enter the company name.");
                    if (location == null) return Api.Fail("Please enter the location.");
                }
                else name = designation = company = location = null;
                if (comment == null) return Api.Fail("Please enter the comment.");
                lock (store.Gate)
                {
                    var user = store.UserById(me);
                    Ask a;
                    if (body.SpecifyAskId == 0)
                    {
                        if (user.ChapterId == 0) return Api.Fail("Only members of a chapter can post asks.");
                        a = new Ask
                        {
                            SpecifyAskId = store.Asks.Select(x => x.SpecifyAskId).DefaultIfEmpty(0).Max() + 1,
                            UserId = me, ChapterId = user.ChapterId, CreatedDate = Store.Now()
                        };
                        store.Asks.Add(a);
                    }
                    else
                    {
                        a = store.Asks.FirstOrDefault(x => x.SpecifyAskId == body.SpecifyAskId);
                        if (a == null) return Api.Fail("Ask not found.");
                        if (a.UserId != me) return Api.Fail("Only the member who posted an ask can change or complete it.");
                        if (a.IsCompleted) return Api.Fail("This ask is already completed and can no longer be changed.");
                        a.IsCompleted = body.IsCompleted;
                    }
                    a.SpecifyAskType = body.SpecifyAskType;
                    a.Name = name;
                    a.Designation = designation;
                    a.Companyname = company;
                    a.Location = location;
                    a.Comment = comment;
                    a.UpdatedDate = NewDate(store);
                    return Api.Ok(Row(store, a));
                }
            });

            Api.MapDeleteOwn(app, store, "/SpecifyAsk", s => s.Asks, "SpecifyAskId", a => a.SpecifyAskId, a => a.UserId,
                "Ask not found.", "Only the member who posted an ask can delete it.");
        }

        /// <summary>The app's SpecifyAsk.</summary>
        static object Row(Store store, Ask a)
        {
            return new
            {
                By = store.By(a.UserId), a.UpdatedDate, a.SpecifyAskType, a.Name, a.Designation, a.Companyname, a.Location,
                a.Comment, a.IsCompleted, a.SpecifyAskId
            };
        }

        /// <summary>UpdatedDate of a changed ask: now, but at least one second after the newest ask's.</summary>
        static DateTime NewDate(Store store)
        {
            return Store.NowAfter(store.Asks.Select(a => a.UpdatedDate).DefaultIfEmpty(DateTime.MinValue).Max());
        }
    }
}
