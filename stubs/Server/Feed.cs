// Activity feed routes of the replacement of the app's API server (written for this project), as the app's
// PostService and UploadMediaService call them. Every Post in an answer is shaped for the signed-in member
// (IsLike, Commands). Times are UTC "yyyy-MM-ddTHH:mm:ssZ"; the app's since/earlierThan have no zone and are read as UTC.
//
//   GET    /Post[?since=T][&earlierThan=T][&ProfileUserId=U]  newest first, at most Limit (20); DeletedIds lists
//                                                            posts deleted after T (and those this member hid or reported)
//   GET    /Post?PostId=N            one post, as a one-element list (PostService.GetById reads a List<Post>)
//   POST   /Post                     RequestPostModel -> the new Post
//   DELETE /Post?PostId=N            own posts only
//   POST   /Post/Hide?postId=N       leaves the post out of this member's lists
//   POST   /Post/ReportPost?postId=N others' posts only; also leaves it out of the reporter's lists
//   POST   /Post/Like                {PostId, IsLike} -> the updated Post (IsLike missing: toggles)
//   GET    /Post/Like?PostId=N       list of Likers {By}
//   POST   /Post/comment             {PostId, Comment} -> the updated Post
//   GET    /Post/Comment?PostId=N    list of CommentModel, oldest first
//   POST   /UploadMedia              {DirToSave, FileEx, Base64} -> {U: "http://HOST/media/NAME", T}
//   GET    /media/NAME               the uploaded bytes (no token)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;

namespace Server
{
    /// <summary>Body of POST /Post: the app's RequestPostModel.</summary>
    public class PostRequest
    {
        public string Description { get; set; }
        public List<PostImage> Images { get; set; }
        public List<PostVideo> Videos { get; set; }
        public int PostType { get; set; }
    }

    public class LikeRequest
    {
        public int PostId { get; set; }
        public bool? IsLike { get; set; }
    }

    public class CommentRequest
    {
        public int PostId { get; set; }
        public string Comment { get; set; }
    }

    public class UploadRequest
    {
        public string DirToSave { get; set; }
        public string FileEx { get; set; }
        public string Base64 { get; set; }
    }

    /// <summary>The JResponse of the feed list, with the DeletedIds the app drops from its cache.</summary>
    public record FeedEnvelope(int Status, string ErrorMessage, object Result, List<int> DeletedIds);

    public static class Feed
    {
        /// <summary>Rows in one page, the app's Utility.Limit.</summary>
        public const int Limit = 20;
        public const int CommentMaxLength = 200;

        static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" };

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/Post", (HttpContext ctx) =>
            {
                var q = ctx.Request.Query;
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    string postIdText = q["PostId"].ToString();
                    if (postIdText != "")
                    {
                        var one = int.TryParse(postIdText, out int postId) ? store.Posts.FirstOrDefault(p => p.PostId == postId) : null;
                        if (one == null) return (object)Api.Fail("Post not found.");
                        return Api.Ok(new List<object> { store.PostFor(one, me) });
                    }

                    DateTime? since = null, earlierThan = null;
                    if (q["since"].ToString() != "")
                    {
                        if (!Api.TryTime(q["since"].ToString(), out var t)) return Api.Fail("since is not a valid date.");
                        since = t;
                    }
                    if (q["earlierThan"].ToString() != "")
                    {
                        if (!Api.TryTime(q["earlierThan"].ToString(), out var t)) return Api.Fail("earlierThan is not a valid date.");
                        earlierThan = t;
                    }
                    string profileUserId = q["ProfileUserId"].ToString();
                    if (profileUserId != "" && store.UserById(profileUserId) == null) return Api.Fail("Member not found.");

                    var posts = store.Posts.Where(p => !p.HiddenBy.Contains(me) && !p.ReportedBy.Contains(me));
                    if (profileUserId != "") posts = posts.Where(p => p.UserId == profileUserId);
                    if (since != null) posts = posts.Where(p => p.UpdatedDate > since.Value);
                    if (earlierThan != null) posts = posts.Where(p => p.UpdatedDate < earlierThan.Value);
                    var page = posts.OrderByDescending(p => p.UpdatedDate).ThenByDescending(p => p.PostId).Take(Limit)
                        .Select(p => store.PostFor(p, me)).ToList();

                    var deletedIds = new List<int>();
                    if (since != null)
                    {
                        deletedIds.AddRange(store.DeletedPosts.Where(d => d.DeletedDate > since.Value).Select(d => d.PostId));
                        deletedIds.AddRange(store.Posts.Where(p => p.HiddenBy.Contains(me) || p.ReportedBy.Contains(me)).Select(p => p.PostId));
                    }
                    return new FeedEnvelope(1, null, page, deletedIds);
                }
            });

            app.MapPost("/Post", async (HttpContext ctx) =>
            {
                var body = await Api.Body<PostRequest>(ctx.Request);
                string description = body.Description?.Trim() ?? "";
                var images = (body.Images ?? new List<PostImage>()).Where(i => i != null && !string.IsNullOrWhiteSpace(i.url)).ToList();
                var videos = (body.Videos ?? new List<PostVideo>()).Where(v => v != null && !string.IsNullOrWhiteSpace(v.VideoUrl)).ToList();
                if (description == "" && images.Count == 0 && videos.Count == 0)
                    return Api.Fail("Please write something or add a photo or video.");
                lock (store.Gate)
                {
                    var post = new Post
                    {
                        PostId = store.NewPostId(), UserId = Api.UserId(ctx), Description = description, Images = images,
                        Videos = videos, PostType = body.PostType == 0 ? 1 : body.PostType, UpdatedDate = store.NewPostDate()
                    };
                    store.Posts.Add(post);
                    return Api.Ok(store.PostFor(post, post.UserId));
                }
            });

            app.MapDelete("/Post", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var post = Find(store, ctx.Request.Query["PostId"].ToString());
                    if (post == null) return Api.Fail("Post not found.");
                    if (post.UserId != me) return Api.Fail("You can delete only your own posts.");
                    store.Posts.Remove(post);
                    store.DeletedPosts.Add(new DeletedPost { PostId = post.PostId, DeletedDate = Store.Now() });
                    return Api.Ok(post.PostId);
                }
            });

            app.MapPost("/Post/Hide", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var post = Find(store, ctx.Request.Query["postId"].ToString());
                    if (post == null) return Api.Fail("Post not found.");
                    if (!post.HiddenBy.Contains(me)) post.HiddenBy.Add(me);
                    return Api.Ok(post.PostId);
                }
            });

            app.MapPost("/Post/ReportPost", (HttpContext ctx) =>
            {
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var post = Find(store, ctx.Request.Query["postId"].ToString());
                    if (post == null) return Api.Fail("Post not found.");
                    if (post.UserId == me) return Api.Fail("You cannot report your own post.");
                    if (!post.ReportedBy.Contains(me)) post.ReportedBy.Add(me);
                    return Api.Ok(post.PostId);
                }
            });

            app.MapPost("/Post/Like", async (HttpContext ctx) =>
            {
                var body = await Api.Body<LikeRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                lock (store.Gate)
                {
                    var post = store.Posts.FirstOrDefault(p => p.PostId == body.PostId);
                    if (post == null) return Api.Fail("Post not found.");
                    bool like = body.IsLike ?? !post.LikedBy.Contains(me);
                    if (like && !post.LikedBy.Contains(me)) post.LikedBy.Add(me);
                    if (!like) post.LikedBy.Remove(me);
                    return Api.Ok(store.PostFor(post, me));
                }
            });

            app.MapGet("/Post/Like", (HttpContext ctx) =>
            {
                lock (store.Gate)
                {
                    var post = Find(store, ctx.Request.Query["PostId"].ToString());
                    if (post == null) return Api.Fail("Post not found.");
                    return Api.Ok(post.LikedBy.Select(id => new { By = store.By(id) }).ToList());
                }
            });

            app.MapPost("/Post/Comment", async (HttpContext ctx) =>
            {
                var body = await Api.Body<CommentRequest>(ctx.Request);
                string me = Api.UserId(ctx);
                string text = body.Comment?.Trim() ?? "";
                if (text == "") return Api.Fail("Please write a comment.");
                if (text.Length > CommentMaxLength) return Api.Fail($"A comment can have at most {CommentMaxLength} characters.");
                lock (store.Gate)
                {
                    var post = store.Posts.FirstOrDefault(p => p.PostId == body.PostId);
                    if (post == null) return Api.Fail("Post not found.");
                    post.Comments.Add(new PostComment { PostCommentId = store.NewCommentId(), UserId = me, Comment = text, UpdatedDate = Store.Now() });
                    return Api.Ok(store.PostFor(post, me));
                }
            });

            app.MapGet("/Post/Comment", (HttpContext ctx) =>
            {
                lock (store.Gate)
                {
                    var post = Find(store, ctx.Request.Query["PostId"].ToString());
                    if (post == null) return Api.Fail("Post not found.");
                    return Api.Ok(post.Comments.OrderBy(c => c.UpdatedDate).ThenBy(c => c.PostCommentId).Select(c => store.CommentFor(post, c)).ToList());
                }
            });

            app.MapPost("/UploadMedia", async (HttpContext ctx) =>
            {
                var body = await Api.Body<UploadRequest>(ctx.Request);
                if (string.IsNullOrWhiteSpace(body.Base64)) return Api.Fail("Please choose a file to upload.");
                byte[] bytes;
                try { bytes = Convert.FromBase64String(body.Base64.Trim()); }
                catch (FormatException) { return Api.Fail("The file could not be read."); }
                // ".jpg" or "jpg" -> ".jpg"; anything but letters and digits is dropped.
                string ext = Regex.Replace(body.FileEx ?? "", "[^A-Za-z0-9]", "").ToLowerInvariant();
                string name = Guid.NewGuid().ToString("N") + (ext == "" ? "" : "." + ext);
                lock (store.Gate)
                    store.Media[name] = new MediaFile { Name = name, DirToSave = body.DirToSave, UserId = Api.UserId(ctx), Bytes = bytes };
                // The address the app loads the file from: this server's own, as the request reached it.
                string url = $"{ctx.Request.Scheme}://{ctx.Request.Host}/media/{name}";
                // T is the thumbnail the app keeps for videos; only an image can stand for itself.
                string thumbnail = ImageExtensions.Contains("." + ext) ? url : null;
                return Api.Ok(new { U = url, T = thumbnail });
            });

            app.MapGet("/media/{name}", (string name) =>
            {
                MediaFile file;
                lock (store.Gate) store.Media.TryGetValue(name, out file);
                if (file == null) return Results.NotFound();
                if (!new FileExtensionContentTypeProvider().TryGetContentType(name, out string type)) type = "application/octet-stream";
                return Results.Bytes(file.Bytes, type);
            });
        }

        static Post Find(Store store, string postIdText)
        {
            return int.TryParse(postIdText, out int postId) ? store.Posts.FirstOrDefault(p => p.PostId == postId) : null;
        }
    }
}
