/*
 * A chapter member's record: text id, chapter and category ids, name, company, email, phone and
 * banner address, plus an IsSelected flag.
 */
namespace CalleZo
{
    public class Member
    {
        public string Id { get; set; }

        public int ChapterId { get; set; }

        public string Name { get; set; }

        public string CompanyName { get; set; }

        public int CategoryId { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }

        public string BannerUrl { get; set; }

        public bool IsSelected { get; set; }
    }
}
