// Help desk and about page routes of the replacement of the app's API server (written for this project), as the app's
// UserService (GetContactUS, ContactUs) and AboutSOLVETRAService call them, plus the web pages the app opens.
// A support request is the app's ContactUs {Purpose, Title, Desc, IsClose, CreatedDate}: the signed-in member sends it
// and sees only his own, all of them, newest CreatedDate first (UTC "yyyy-MM-ddTHH:mm:ssZ"); the app splits them into
// open (IsClose false) and closed (true) itself. Requests are closed by the help desk (the seed); the app neither closes
// nor answers them, and its ContactUs carries no reply (isEntry is the app's own flag, not sent).
// An about entry is the app's AboutSOLVETRA {Url, Title}; its Url is this server's own page for it, as the request
// reached the server. Pages are plain HTML made from the stored title and text (paragraphs split at blank lines).
//
//   GET  /User/ContactUs                 my support requests -> list of ContactUs
//   POST /User/ContactUs                 ContactUs {Purpose, Title, Desc} (IsClose, CreatedDate, isEntry not read):
//                                        all three required (the app's CreateSupportRequestActivity checks) -> the new
//                                        open request
//   GET  /About                          the about entries in order -> list of AboutSOLVETRA {Url: "http://HOST/Page?Slug=S", Title}
//   GET  /Page?Slug=S                    that page as HTML (no token); unknown slug: HTTP 404
//   GET  /termsandcondition, /privacypolicy   the pages of those slugs (no token): the paths the app's login, sign-up
//                                        and settings screens open (on their own hosts)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    /// <summary>A support request UserId sent to the help desk: the app's ContactUs. CreatedDate is UTC, whole seconds.</summary>
    public class SupportRequest
    {
        public int ContactUsId { get; set; }
        public string UserId { get; set; }
        public string Purpose { get; set; }
        public string Title { get; set; }
        public string Desc { get; set; }
        public bool IsClose { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>An about page: listed by GET /About in AboutId order, served at /Page?Slug=Slug.</summary>
    public class AboutPage
    {
        public int AboutId { get; set; }
        public string Slug { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
    }

    public partial class Store
    {
        public List<SupportRequest> SupportRequests { get; set; } = new List<SupportRequest>();
        public List<AboutPage> AboutPages { get; set; } = new List<AboutPage>();
    }

    /// <summary>Body of POST /User/ContactUs: the app's ContactUs (IsClose, CreatedDate and isEntry are not read).</summary>
    public class ContactUsRequest
    {
        public string Purpose { get; set; }
        public string Title { get; set; }
        public string Desc { get; set; }
    }

    public static class Support
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/User/ContactUs", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                    return Api.Ok(store.SupportRequests.Where(r => r.UserId == me).OrderByDescending(r => r.CreatedDate)
                        .ThenByDescending(r => r.ContactUsId).Select(Row).ToList());
            });

            app.MapPost("/User/ContactUs", async (HttpContext ctx) =>
            {
                var body = await Api.Body<ContactUsRequest>(ctx.Request);
                string purpose = Api.Blank(body.Purpose), title = Api.Blank(body.Title), desc = Api.Blank(body.Desc);
                // The app's own checks, in its order (CreateSupportRequestActivity.BtnSubmit_Click).
                if (purpose == null) return Api.Fail("Please select a purpose.");
                if (title == null) return Api.Fail("Please enter a title.");
                if (desc == null) return Api.Fail("Please enter a description.");
                lock (store.Gate)
                {
                    var r = new SupportRequest
                    {
                        ContactUsId = store.SupportRequests.Select(x => x.ContactUsId).DefaultIfEmpty(0).Max() + 1,
                        UserId = Api.UserId(ctx), Purpose = purpose, Title = title, Desc = desc, CreatedDate = Store.Now()
                    };
                    store.SupportRequests.Add(r);
                    return Api.Ok(Row(r));
                }
            });

            app.MapGet("/About", (HttpContext ctx) =>
            {
                string host = $"{ctx.Request.Scheme}://{ctx.Request.Host}";
                lock (store.Gate)
                    return Api.Ok(store.AboutPages.OrderBy(p => p.AboutId)
                        .Select(p => new { Url = $"{host}/Page?Slug={Uri.EscapeDataString(p.Slug)}", p.Title }).ToList());
            });

            app.MapGet("/Page", (HttpContext ctx) => Page(store, ctx.Request.Query["Slug"].ToString()));
            app.MapGet("/termsandcondition", () => Page(store, "termsandcondition"));
            app.MapGet("/privacypolicy", () => Page(store, "privacypolicy"));
        }

        /// <summary>The app's ContactUs.</summary>
        static object Row(SupportRequest r)
        {
            return new { r.Purpose, r.Title, r.Desc, r.IsClose, r.CreatedDate };
        }

        /// <summary>The stored page of that slug as plain HTML, or HTTP 404.</summary>
        static IResult Page(Store store, string slug)
        {
            AboutPage page;
            lock (store.Gate) page = store.AboutPages.FirstOrDefault(p => string.Equals(p.Slug, slug?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (page == null) return Results.NotFound();
            string title = WebUtility.HtmlEncode(page.Title ?? "");
            var html = new StringBuilder($"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\">"
                + $"<title>{title}</title></head>\n<body><h1>{title}</h1>\n");
            foreach (string para in (page.Text ?? "").Replace("\r\n", "\n").Split("\n\n", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                html.Append("<p>").Append(WebUtility.HtmlEncode(para).Replace("\n", "<br>")).Append("</p>\n");
            return Results.Content(html.Append("</body></html>\n").ToString(), "text/html; charset=utf-8");
        }
    }
}
