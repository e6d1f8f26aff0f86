/*
 * The author of a message or comment, with id, name, company, and remote and local profile picture
 * urls.
 */
namespace CalleZo
{
    public class By
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string ProfileUrl { get; set; }

        public string Company { get; set; }

        public string LocalProfileUrl { get; set; }
    }
}
