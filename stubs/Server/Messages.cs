// Chat and notification routes of the replacement of the app's API server (written for this project), as the app's
// ChatService (ServiceName "Thread") and PushService ("Push") call them. A conversation (thread) is between two members;
// its messages are kept in order (CreatedDate, then MessageId); a message's Type is the app's MessageType (0 Text,
// 1 Image, 2 Audio, 3 Video, 4 ImageWithText). Reading a conversation marks the messages to the reader read. Times are
// UTC "yyyy-MM-ddTHH:mm:ssZ"; a new message is dated now, but at least one second after any other message.
// The app takes a thread's LastMessage.By as the other member (the row's name and photo, the chat the row opens and
// sends to, MessageDetailActivity.GetRecentThread), so in a thread row By is the other member whoever wrote the last
// message; LastMessage.FromUserId is its writer, Member the other member again, UnreadCount his messages I did not read.
// In a conversation By is each message's writer (the app puts mine on the right).
// Notifications are not stored: they are made on each call from what other members gave the signed-in member: chat
// messages, referral slips, thank-you slips, testimonials and heart-to-hearts (as their partner), and the specific asks
// other members of his chapter posted. A row is the app's Notification: NotificationId names what it tells of (its key in
// the app's cache), Type is the app's PushNotificationType that NotificationAdapter routes on, OPID the id it opens:
// 3 Referral (ReferralId), 2 BusinessSlip (BusinessSlipId), 5 SpecificAsk (SpecifyAskId), 1 UserDetail for a message
// (MessageThreadId), a testimonial (TestimonialId) and a heart-to-heart (H2hId), the app opening the giver's profile
// (FromId, the giver's member id); LocalProfileUrl is the giver's photo. Newest first.
// Push (the push service stand-in, as the SMS outbox stands for the SMS gateway): a phone registered at sign-in
// (POST /User/RegisterDevice, Program.cs) is sent its member's notifications dated from then on, each once, as the data
// message of a push: the extras SplashActivity reads when the notification is tapped (title, OPID, apps-collapse-id = the
// giver, Description, badge = pushes sent to that phone so far, Type = the PushNotificationType's name); for UserDetail
// OPID is the giver's member id (NotificationActivity opens that profile). The phone reads its pushes by its token.
//
//   GET  /Thread                         my conversations, newest last message first: [{MessageThreadId, LastMessage
//                                        {MessageThreadId, MessageId, CreatedDate, Type, Message, Media, By, FromUserId},
//                                        Member, UnreadCount}]
//   GET  /Thread/Message?ThreadId=N      that conversation's messages, oldest first (ThreadId 0, no conversation yet: []);
//                                        marks those to me read
//   POST /Thread/Message                 {MessageThreadId, ToUserId, Type, Media, Message}: to another existing member;
//                                        Type 0 needs a non-blank Message (the app's send check), 1-3 a Media, 4 both;
//                                        MessageThreadId 0 finds or starts the conversation with ToUserId, else must be
//                                        it -> the message
//   GET  /Push[?lastSyncTime=MM-dd-yyyy hh:mm:ss]   my notifications dated after lastSyncTime (none: all). The app
//                                        sends a 12-hour clock without AM/PM: the PM reading is taken when one of my
//                                        notifications is dated exactly then (the app sends its newest), else the AM one;
//                                        read as UTC (ISO yyyy-MM-ddTHH:mm:ss[Z] is read as is)
//   GET  /Push/Outbox?RegistrationId=T   (no token) the pushes not yet sent to the phone of that push token (none while
//                                        its member has push notifications off), oldest
//                                        first: [{title, OPID, apps-collapse-id, Description, badge, Type}] (a plain array)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    /// <summary>A chat message FromUserId wrote to ToUserId in conversation MessageThreadId (one per pair of members).
    /// Type is the app's MessageType; IsRead is set when ToUserId reads the conversation.</summary>
    public class ChatMessage
    {
        public int MessageId { get; set; }
        public int MessageThreadId { get; set; }
        public string FromUserId { get; set; }
        public string ToUserId { get; set; }
        public int Type { get; set; }
        public string Message { get; set; } = "";
        public string Media { get; set; } = "";
        public DateTime CreatedDate { get; set; }
        public bool IsRead { get; set; }
    }

    public partial class Store
    {
        public List<ChatMessage> ChatMessages { get; set; } = new List<ChatMessage>();
        /// <summary>Push token -> the NotificationIds already pushed to that phone.</summary>
        public Dictionary<string, HashSet<string>> Pushed { get; set; } = new Dictionary<string, HashSet<string>>();
    }

    /// <summary>Body of POST /Thread/Message, as ChatService.SaveMessage sends it.</summary>
    public class ChatMessageRequest
    {
        public int MessageThreadId { get; set; }
        public string ToUserId { get; set; }
        public int Type { get; set; }
        public string Media { get; set; }
        public string Message { get; set; }
    }

    public static class Messages
    {
        const int Text = 0, ImageWithText = 4;
        const int UserDetail = 1, BusinessSlipType = 2, ReferralType = 3, SpecificAskType = 5;
        static readonly string[] TypeNames = { "None", "UserDetail", "BusinessSlip", "Referral", "Feed", "SpecificAsk", "WeekClose" };
        static readonly string[] Media = { "", "a photo", "an audio message", "a video" };

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/Thread", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    return Api.Ok(store.ChatMessages.Where(m => m.FromUserId == me || m.ToUserId == me).GroupBy(m => m.MessageThreadId)
                        .Select(g => g.OrderBy(m => m.CreatedDate).ThenBy(m => m.MessageId).Last())
                        .OrderByDescending(m => m.CreatedDate).ThenByDescending(m => m.MessageId)
                        .Select(last =>
                        {
                            string other = last.FromUserId == me ? last.ToUserId : last.FromUserId;
                            return new
                            {
                                last.MessageThreadId, LastMessage = Row(store, last, other), Member = store.By(other),
                                UnreadCount = store.ChatMessages.Count(m => m.MessageThreadId == last.MessageThreadId && m.ToUserId == me && !m.IsRead)
                            };
                        }).ToList());
                }
            });

            app.MapGet("/Thread/Message", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx), text = ctx.Request.Query["ThreadId"].ToString().Trim();
                if (!int.TryParse(text, out int id) || id < 0) return Api.Fail("ThreadId must be a conversation id.");
                if (id == 0) return Api.Ok(new List<object>());
                lock (store.Gate)
                {
                    var list = store.ChatMessages.Where(m => m.MessageThreadId == id).OrderBy(m => m.CreatedDate).ThenBy(m => m.MessageId).ToList();
                    if (list.Count == 0) return Api.Fail("Conversation not found.");
                    if (list[0].FromUserId != me && list[0].ToUserId != me) return Api.Fail("You can read only your own conversations.");
                    foreach (var m in list.Where(m => m.ToUserId == me)) m.IsRead = true;
                    return Api.Ok(list.Select(m => Row(store, m, m.FromUserId)).ToList());
                }
            });

            app.MapPost("/Thread/Message", async (HttpContext ctx) =>
            {
                var body = await Api.Body<ChatMessageRequest>(ctx.Request);
                string me = Api.UserId(ctx), to = body.ToUserId?.Trim() ?? "", text = body.Message?.Trim() ?? "", media = body.Media?.Trim() ?? "";
                if (body.Type < Text || body.Type > ImageWithText) return Api.Fail("Type must be 0 (text) to 4 (image with text).");
                // The app's own check (MessageDetailActivity enables Send only for non-blank text); media types need the file.
                if ((body.Type == Text || body.Type == ImageWithText) && text == "") return Api.Fail("Please enter a message.");
                if (body.Type != Text && media == "") return Api.Fail("Please attach the media to send.");
                lock (store.Gate)
                {
                    if (to == "" || store.UserById(to) == null) return Api.Fail("Member not found.");
                    if (to == me) return Api.Fail("You cannot send a message to yourself.");
                    var pair = store.ChatMessages.FirstOrDefault(m => (m.FromUserId == me && m.ToUserId == to) || (m.FromUserId == to && m.ToUserId == me));
                    if (body.MessageThreadId != 0 && body.MessageThreadId != pair?.MessageThreadId)
                        return Api.Fail("That conversation is not yours with this member.");
                    var msg = new ChatMessage
                    {
                        MessageId = store.ChatMessages.Select(m => m.MessageId).DefaultIfEmpty(0).Max() + 1,
                        MessageThreadId = pair?.MessageThreadId ?? store.ChatMessages.Select(m => m.MessageThreadId).DefaultIfEmpty(0).Max() + 1,
                        FromUserId = me, ToUserId = to, Type = body.Type, Message = text, Media = body.Type == Text ? "" : media,
                        CreatedDate = Store.NowAfter(store.ChatMessages.Select(m => m.CreatedDate.ToUniversalTime()).DefaultIfEmpty(DateTime.MinValue).Max())
                    };
                    store.ChatMessages.Add(msg);
                    return Api.Ok(Row(store, msg, me));
                }
            });

            app.MapGet("/Push", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx), text = ctx.Request.Query["lastSyncTime"].ToString().Trim();
                lock (store.Gate)
                {
                    var all = Notifications(store, me);
                    var since = DateTime.MinValue;
                    if (text != "")
                    {
                        var m = Regex.Match(text, @"^(\d{1,2})-(\d{1,2})-(\d{4}) (\d{1,2}):(\d{2}):(\d{2})$");
                        if (m.Success)
                        {
                            int[] p = Enumerable.Range(1, 6).Select(i => int.Parse(m.Groups[i].Value)).ToArray();
                            if (p[2] < 1 || p[0] < 1 || p[0] > 12 || p[1] < 1 || p[1] > DateTime.DaysInMonth(p[2], p[0]) || p[3] > 12 || p[4] > 59 || p[5] > 59)
                                return Api.Fail("lastSyncTime is not a valid time.");
                            since = new DateTime(p[2], p[0], p[1], p[3] % 12, p[4], p[5], DateTimeKind.Utc);
                            if (since.AddHours(12) is var pm && all.Any(n => n.CreatedDate == pm)) since = pm;
                        }
                        else if (Api.TryTime(text, out var iso))
                            since = iso;
                        else return Api.Fail("lastSyncTime must be MM-dd-yyyy hh:mm:ss.");
                    }
                    return Api.Ok(all.Where(n => n.CreatedDate > since).ToList());
                }
            });

            app.MapGet("/Push/Outbox", (HttpContext ctx) =>
            {
                string token = ctx.Request.Query["RegistrationId"].ToString().Trim();
                lock (store.Gate)
                {
                    var device = store.Devices.LastOrDefault(d => token != "" && d.RegistrationId == token);
                    if (device == null) return Results.Json(new List<object>());
                    if (!store.Pushed.TryGetValue(token, out var pushed)) store.Pushed[token] = pushed = new HashSet<string>();
                    // A member who switched push notifications off (NotificationSettingsActivity) is sent none; what
                    // happened meanwhile is not sent later either.
                    bool on = store.UserById(device.UserId)?.IsPushNotification ?? false;
                    var due = Notifications(store, device.UserId).Where(n => n.CreatedDate >= device.RegisteredAt && !pushed.Contains(n.NotificationId))
                        .OrderBy(n => n.CreatedDate).ToList();
                    if (!on) { pushed.UnionWith(due.Select(n => n.NotificationId)); due.Clear(); }
                    return Results.Json(due.Select(n =>
                    {
                        pushed.Add(n.NotificationId);
                        return new Dictionary<string, string>
                        {
                            ["title"] = "CalleZo", ["OPID"] = n.Type == UserDetail ? n.FromId : n.OPID.ToString(), ["apps-collapse-id"] = n.FromId,
                            ["Description"] = n.Desc, ["badge"] = pushed.Count.ToString(), ["Type"] = TypeNames[n.Type]
                        };
                    }).ToList());
                }
            });
        }

        /// <summary>The app's ChatMessage, By being member by (the writer, or the other member in a thread row).</summary>
        static object Row(Store store, ChatMessage m, string by) => new
        {
            m.MessageThreadId, m.MessageId, CreatedDate = Utc(m.CreatedDate), m.Type, m.Message, m.Media, By = store.By(by), m.FromUserId
        };

        /// <summary>One of the app's Notification rows.</summary>
        public record Notification(string NotificationId, DateTime CreatedDate, string Desc, int Type, string LocalProfileUrl, string FromId, int OPID);

        /// <summary>What other members gave member me, as notifications, newest first.</summary>
        static List<Notification> Notifications(Store store, string me)
        {
            Notification N(string key, DateTime at, string from, int type, int id, string what)
            {
                var giver = store.UserById(from);
                return new Notification(key, Utc(at), $"{giver?.Name ?? "A member"} {what}", type, giver?.ProfileImage ?? "", from, id);
            }
            int chapter = store.UserById(me)?.ChapterId ?? 0;
            return store.ChatMessages.Where(m => m.ToUserId == me && m.FromUserId != me)
                    .Select(m => N("message-" + m.MessageId, m.CreatedDate, m.FromUserId, UserDetail, m.MessageThreadId,
                        m.Type == Text || m.Type == ImageWithText ? $"sent you a message: {m.Message}" : $"sent you {Media[m.Type]}."))
                .Concat(store.Referrals.Where(r => r.ToUserId == me && r.FromUserId != me)
                    .Select(r => N("referral-" + r.ReferralId, r.CreatedDate, r.FromUserId, ReferralType, r.ReferralId, $"gave you a referral: {r.ContactName}.")))
                .Concat(store.BusinessSlips.Where(b => b.ToUserId == me && b.FromUserId != me)
                    .Select(b => N("slip-" + b.BusinessSlipId, b.CreatedDate, b.FromUserId, BusinessSlipType, b.BusinessSlipId,
                        $"thanked you for business of {b.Amount.ToString("0.##", CultureInfo.InvariantCulture)}.")))
                .Concat(store.Testimonials.Where(t => t.ToUserId == me && t.FromUserId != me)
                    .Select(t => N("testimonial-" + t.TestimonialId, t.CreatedDate, t.FromUserId, UserDetail, t.TestimonialId, "wrote you a testimonial.")))
                .Concat(store.HeartToHearts.Where(h => h.MemberUserId == me && h.CreatedBy != me)
                    .Select(h => N("h2h-" + h.H2hId, h.CreatedDate, h.CreatedBy, UserDetail, h.H2hId, $"recorded a heart-to-heart with you: {h.Topic}.")))
                .Concat(store.Asks.Where(a => a.UserId != me && chapter != 0 && a.ChapterId == chapter)
                    .Select(a => N("ask-" + a.SpecifyAskId, a.CreatedDate, a.UserId, SpecificAskType, a.SpecifyAskId, $"posted a specific ask: {a.Comment}")))
                .OrderByDescending(n => n.CreatedDate).ToList();
        }

        static DateTime Utc(DateTime d) => d.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(d, DateTimeKind.Utc) : d.ToUniversalTime();
    }
}
