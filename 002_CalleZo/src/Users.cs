namespace CalleZo
{
    /// <summary>
    /// The signed-in member as the server sends it with the token; kept in Settings.User.
    /// </summary>
    public class Users
    {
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
    }
}
