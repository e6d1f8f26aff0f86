namespace CalleZo
{
    /// <summary>
    /// Asks for a new verification code for a member's mobile number.
    /// </summary>
    public class RequestOtp
    {
        public string UserId { get; set; }

        public string MobileNo { get; set; }
    }
}
