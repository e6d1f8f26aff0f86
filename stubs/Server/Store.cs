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
        public List<Sms> Outbox { get; set; } = new List<Sms>();
        public List<Code> Codes { get; set; } = new List<Code>();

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
