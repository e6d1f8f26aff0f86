// Data of the replacement of the app's API server (written for this project): in memory, loaded from the seed file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        /// <summary>The user as answers show it: every field but Password.</summary>
        public JsonObject Public()
        {
            var o = JsonSerializer.SerializeToNode(this, Store.Json).AsObject();
            o.Remove("Password");
            return o;
        }
    }

    public class Device
    {
        public string DeviceId { get; set; }
        public string RegistrationId { get; set; }
        public int DeviceType { get; set; }
        public string UserId { get; set; }
    }

    /// <summary>All data. The seed file has this shape; lists not in the seed start empty.</summary>
    public class Store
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
    }
}
