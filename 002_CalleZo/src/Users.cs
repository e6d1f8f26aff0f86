/*
 * Holds the member's account, notification settings and profile fields in one object:
 * UserService.KeepSession fills it from the User part of a sign-in answer,
 * UserProfileService.GetProfile reads it from the server and SetProfile sends it back as JSON.
 */
namespace CalleZo
{
    /// <summary>
    /// The signed-in member as the server sends it with the token; kept in Settings.User.
    /// </summary>
    public class Users
    {
        /// <summary>
        /// Member ids are text, like the string userId that GetProfile and the UserService settings
        /// calls put in the query.
        /// </summary>
        public string Id { get; set; }

        public string Name { get; set; }

        public string Username { get; set; }

        public string PhoneNumber { get; set; }

        public int ChapterId { get; set; }

        public UserRole UserRole { get; set; }

        public string ProfileImage { get; set; }

        public int ProfileCompletePerc { get; set; }

        /// <summary>
        /// True while the mobile number is not yet confirmed with a code.
        /// </summary>
        public bool ShowOTPScreen { get; set; }

        public bool IsSoundNotification { get; set; }

        public bool IsPushNotification { get; set; }

        public string CompanyName { get; set; }

        public string Profession { get; set; }

        public string AboutBusiness { get; set; }

        public string ElevatorSpeech { get; set; }

        public string Email { get; set; }

        public string Website { get; set; }

        public string AboutMe { get; set; }

        public string Goals { get; set; }

        public string Accomplishments { get; set; }

        public string Circle { get; set; }

        public string Keywords { get; set; }

        public string LocalProfileUrl { get; set; }

        public string LocalBannerUrl { get; set; }

        public int CategoryId { get; set; }

        public string ProfileUrl { get; set; }

        public string BannerUrl { get; set; }

        public string ChapterName { get; set; }

        /// <summary>
        /// Holds another model, so SQLClient&lt;Users&gt; would keep each Users as a JSON row keyed
        /// "Users:" plus Id, not in a table of its own.
        /// </summary>
        public AddressModel Address { get; set; }

        public ConnectionStatus Status { get; set; }
    }
}
