// Data of the replacement of the app's API server (written for this project): in memory, loaded from the seed file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Server
{
    public class Chapter
    {
        public int ChapterId { get; set; }
        public string ChapterName { get; set; }
        public string City { get; set; }
        public int CityId { get; set; }
        /// <summary>The charter date (UTC).</summary>
        public DateTime ChapterStartDate { get; set; }
    }

    public class Category
    {
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
    }

    public class User
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public int ChapterId { get; set; }
        public int CategoryId { get; set; }
        public string CompanyName { get; set; }
        public string Profession { get; set; }
        public int UserRole { get; set; }
        public bool ShowOTPScreen { get; set; }
        public string ProfileImage { get; set; }
        public int ProfileCompletePerc { get; set; }
        public bool IsSoundNotification { get; set; } = true;
        public bool IsPushNotification { get; set; } = true;
        public string AboutBusiness { get; set; } = "";
        /// <summary>Address of the member's elevator speech video.</summary>
        public string ElevatorSpeech { get; set; } = "";
        public string Website { get; set; } = "";
        public string AboutMe { get; set; } = "";
        public string Goals { get; set; } = "";
        public string Accomplishments { get; set; } = "";
        public string Circle { get; set; } = "";
        public string Keywords { get; set; } = "";
        public string BannerUrl { get; set; } = "";

        /// <summary>The user as answers show it: every field but Password.</summary>
        public JsonObject Public()
        {
            var o = JsonSerializer.SerializeToNode(this, Store.Json).AsObject();
            o.Remove("Password");
            return o;
        }
    }

    /// <summary>A connection between two members: FromUserId asked ToUserId. Status 1 = request pending,
    /// 2 = accepted, 3 = declined by ToUserId (the app's ConnectionStatus as the asking member sees it).</summary>
    public class Connection
    {
        public string FromUserId { get; set; }
        public string ToUserId { get; set; }
        public int Status { get; set; }
    }

    /// <summary>One of a member's addresses: the app's AddressModel.</summary>
    public class Address
    {
        public int AddressId { get; set; }
        public string UserId { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public int ZipCode { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>A place GET /User/SearchLocation can find (seed only).</summary>
    public class Place
    {
        public string FormattedAddress { get; set; }
        public string NearByLocation { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Device
    {
        public string DeviceId { get; set; }
        public string RegistrationId { get; set; }
        public int DeviceType { get; set; }
        public string UserId { get; set; }
        /// <summary>When it was registered (UTC, whole seconds): pushes tell of what happened from then on.</summary>
        public DateTime RegisteredAt { get; set; }
    }

    /// <summary>A text message the server "sent"; GET /Sms/Outbox lists them for the phone stand-in.</summary>
    public class Sms
    {
        public int Index { get; set; }
        public string To { get; set; }
        public string Text { get; set; }
        public DateTime SentAt { get; set; }
    }

    /// <summary>The latest code of one purpose for one owner: Purpose "verify" (Owner = user id),
    /// "password" (Owner = mobile number, the code sent by SMS) or "reset" (Owner = mobile number, the reset key).</summary>
    public class Code
    {
        public string Purpose { get; set; }
        public string Owner { get; set; }
        public string Value { get; set; }
    }

    /// <summary>A post of the activity feed. LikedBy, HiddenBy and ReportedBy hold user ids; UpdatedDate is UTC, whole seconds.</summary>
    public class Post
    {
        public int PostId { get; set; }
        public string UserId { get; set; }
        public string Description { get; set; }
        public List<PostImage> Images { get; set; } = new List<PostImage>();
        public List<PostVideo> Videos { get; set; } = new List<PostVideo>();
        public int PostType { get; set; } = 1;
        public DateTime UpdatedDate { get; set; }
        public List<PostComment> Comments { get; set; } = new List<PostComment>();
        public List<string> LikedBy { get; set; } = new List<string>();
        public List<string> HiddenBy { get; set; } = new List<string>();
        public List<string> ReportedBy { get; set; } = new List<string>();
    }

    /// <summary>The app's ImagesPost (lower-case names as the app has them).</summary>
    public class PostImage
    {
        public string color { get; set; }
        public string url { get; set; }
        public int w { get; set; }
        public int h { get; set; }
    }

    public class PostVideo
    {
        public string VideoUrl { get; set; }
        public string VideoThumbnail { get; set; }
    }

    public class PostComment
    {
        public int PostCommentId { get; set; }
        public string UserId { get; set; }
        public string Comment { get; set; }
        public DateTime UpdatedDate { get; set; }
    }

    /// <summary>A deleted post, kept so GET /Post?since= can list it in DeletedIds.</summary>
    public class DeletedPost
    {
        public int PostId { get; set; }
        public DateTime DeletedDate { get; set; }
    }

    /// <summary>A file sent to POST /UploadMedia, served back by GET /media/{Name}.</summary>
    public class MediaFile
    {
        public string Name { get; set; }
        public string DirToSave { get; set; }
        public string UserId { get; set; }
        public byte[] Bytes { get; set; }
    }

    /// <summary>A chapter meeting (the app's Meeting); MeetingDate is UTC.</summary>
    public class Meeting
    {
        public int MeetingId { get; set; }
        public int ChapterId { get; set; }
        public DateTime MeetingDate { get; set; }
        public string StreetAddress { get; set; } = "";
        public string City { get; set; } = "";
        public string State { get; set; } = "";
        public bool IsFinished { get; set; }
    }

    /// <summary>A member's attendance of a meeting. Mark is the app's letter: P present, A absent, S substitute,
    /// M medical, L late. MarkedBy is who set it (the member himself when he scanned the meeting's QR code).</summary>
    public class Attendance
    {
        public int MeetingId { get; set; }
        public string UserId { get; set; }
        public string Mark { get; set; }
        public string MarkedBy { get; set; }
        public DateTime MarkedAt { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>A chapter's week close (UTC) with the figures it recorded for the week it ended.</summary>
    public class WeekClose
    {
        public int ChapterId { get; set; }
        public DateTime ClosedAt { get; set; }
        public string ClosedBy { get; set; }
        public int H2H { get; set; }
        public int Visitor { get; set; }
        /// <summary>The amount of the week's thank-you slips.</summary>
        public double BusinessPassed { get; set; }
        public int RefferalPassed { get; set; }
    }

    /// <summary>What referral and thank-you slips share: FromUserId gave it to ToUserId; ChapterId is the giver's chapter
    /// when he gave it (its figures count the slip); CreatedDate is UTC, whole seconds.</summary>
    public class Slip
    {
        public string FromUserId { get; set; }
        public string ToUserId { get; set; }
        public int ChapterId { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A referral slip: a contact passed to a member. BusinessType is the app's ReferenceType (1 inside, 2 outside, 3 tier 3).</summary>
    public class Referral : Slip
    {
        public int ReferralId { get; set; }
        public string ContactName { get; set; }
        public string ContactNo { get; set; } = "";
        public string Email { get; set; } = "";
        public int BusinessType { get; set; }
        public string Address { get; set; } = "";
        public string Description { get; set; } = "";
    }

    /// <summary>A thank-you slip for business closed. BusinessType: 1 new, 2 repeat; ReferenceType: 1 inside, 2 outside, 3 tier 3.</summary>
    public class BusinessSlip : Slip
    {
        public int BusinessSlipId { get; set; }
        public double Amount { get; set; }
        public int BusinessType { get; set; }
        public int ReferenceType { get; set; }
    }

    /// <summary>All data. The seed file has this shape; lists not in the seed start empty.</summary>
    public partial class Store
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            PropertyNameCaseInsensitive = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        /// <summary>Handlers hold this while they read or write the lists.</summary>
        public readonly object Gate = new object();

        public List<Chapter> Chapters { get; set; } = new List<Chapter>();
        public List<Category> Categories { get; set; } = new List<Category>();
        public List<User> Users { get; set; } = new List<User>();
        public List<Device> Devices { get; set; } = new List<Device>();
        /// <summary>Bearer token -> user id.</summary>
        public Dictionary<string, string> Tokens { get; set; } = new Dictionary<string, string>();
        public List<Sms> Outbox { get; set; } = new List<Sms>();
        public List<Code> Codes { get; set; } = new List<Code>();
        public List<Post> Posts { get; set; } = new List<Post>();
        public List<DeletedPost> DeletedPosts { get; set; } = new List<DeletedPost>();
        /// <summary>Uploaded files by name.</summary>
        public Dictionary<string, MediaFile> Media { get; set; } = new Dictionary<string, MediaFile>();
        public List<Connection> Connections { get; set; } = new List<Connection>();
        public List<Address> Addresses { get; set; } = new List<Address>();
        public List<Place> Places { get; set; } = new List<Place>();
        public List<Meeting> Meetings { get; set; } = new List<Meeting>();
        public List<Attendance> Attendances { get; set; } = new List<Attendance>();
        public List<WeekClose> WeekCloses { get; set; } = new List<WeekClose>();
        public List<Referral> Referrals { get; set; } = new List<Referral>();
        public List<BusinessSlip> BusinessSlips { get; set; } = new List<BusinessSlip>();

        public static Store Load(string path)
        {
            return JsonSerializer.Deserialize<Store>(File.ReadAllText(path), Json) ?? new Store();
        }

        public User UserById(string id)
        {
            return Users.FirstOrDefault(u => u.Id == id);
        }

        public string NewToken(string userId)
        {
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = userId;
            return token;
        }

        /// <summary>Now in UTC, cut to whole seconds (the app sends times as yyyy-MM-ddTHH:mm:ss).</summary>
        public static DateTime Now()
        {
            var now = DateTime.UtcNow;
            return new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
        }

        /// <summary>Now, but at least one second after latest: so a new record never shares a (whole-second) time with
        /// latest, nor comes before it.</summary>
        public static DateTime NowAfter(DateTime latest)
        {
            var now = Now();
            return latest >= now ? DateTime.SpecifyKind(latest.AddSeconds(1), DateTimeKind.Utc) : now;
        }

        /// <summary>Id for a new post: one more than any post id so far, deleted ones included.</summary>
        public int NewPostId()
        {
            return Math.Max(Posts.Select(p => p.PostId).DefaultIfEmpty(0).Max(), DeletedPosts.Select(p => p.PostId).DefaultIfEmpty(0).Max()) + 1;
        }

        /// <summary>UpdatedDate for a new post: now, but at least one second after the newest post, so no two posts
        /// share a time and the app's since/earlierThan paging (whole seconds) neither skips nor repeats a post.</summary>
        public DateTime NewPostDate()
        {
            return NowAfter(Posts.Select(p => p.UpdatedDate.ToUniversalTime()).DefaultIfEmpty(DateTime.MinValue).Max());
        }

        public int NewCommentId()
        {
            return Posts.SelectMany(p => p.Comments).Select(c => c.PostCommentId).DefaultIfEmpty(0).Max() + 1;
        }

        /// <summary>The app's By: who wrote a post or comment, or liked a post.</summary>
        public object By(string userId)
        {
            var u = UserById(userId);
            return new { Id = userId, Name = u?.Name ?? "", ProfileUrl = u?.ProfileImage ?? "", Company = u?.CompanyName ?? "", LocalProfileUrl = u?.ProfileImage ?? "" };
        }

        /// <summary>The app's CommentModel.</summary>
        public object CommentFor(Post p, PostComment c)
        {
            return new { c.PostCommentId, p.PostId, c.Comment, c.UpdatedDate, By = By(c.UserId) };
        }

        /// <summary>The app's Post as the member userId sees it (IsLike and Commands are his).</summary>
        public object PostFor(Post p, string userId)
        {
            bool own = p.UserId == userId;
            return new
            {
                By = By(p.UserId),
                p.UpdatedDate,
                p.Description,
                Commands = new { CanLike = true, CanComment = true, CanHide = !own, CanDelete = own, CanBeFlagged = !own },
                LikeCount = p.LikedBy.Count,
                CommentCount = p.Comments.Count,
                IsLike = p.LikedBy.Contains(userId),
                p.PostId,
                CommentList = p.Comments.OrderBy(c => c.UpdatedDate).ThenBy(c => c.PostCommentId).Select(c => CommentFor(p, c)).ToList(),
                p.Images,
                p.Videos
            };
        }

        public User UserByNumber(string number)
        {
            return Users.FirstOrDefault(u => u.PhoneNumber == number);
        }

        /// <summary>Id for a new user: "u" + one more than the highest "uN" so far.</summary>
        public string NewUserId()
        {
            int max = 0;
            foreach (var u in Users)
                if (u.Id != null && u.Id.StartsWith("u") && int.TryParse(u.Id.Substring(1), out int n) && n > max) max = n;
            return "u" + (max + 1);
        }

        /// <summary>Remembers value as the only code of this purpose for owner.</summary>
        public void SetCode(string purpose, string owner, string value)
        {
            Codes.RemoveAll(c => c.Purpose == purpose && c.Owner == owner);
            Codes.Add(new Code { Purpose = purpose, Owner = owner, Value = value });
        }

        /// <summary>True if value is the code of this purpose for owner; the code is then used up.</summary>
        public bool UseCode(string purpose, string owner, string value)
        {
            if (string.IsNullOrEmpty(value)) return false;
            return Codes.RemoveAll(c => c.Purpose == purpose && c.Owner == owner && c.Value == value) > 0;
        }

        /// <summary>Makes a random 4-digit code, remembers it and "sends" it by SMS to number.</summary>
        public void SendCode(string purpose, string owner, string number)
        {
            string code = RandomNumberGenerator.GetInt32(10000).ToString("D4");
            SetCode(purpose, owner, code);
            Outbox.Add(new Sms { Index = Outbox.Count + 1, To = number, Text = "Your CalleZo code is " + code, SentAt = DateTime.UtcNow });
        }
    }
}
