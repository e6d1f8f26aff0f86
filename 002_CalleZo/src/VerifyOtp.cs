namespace CalleZo
{
    /// <summary>
    /// The code a member typed, to confirm the mobile number.
    /// </summary>
    public class VerifyOtp
    {
        public string UserId { get; set; }

        public string MobileNo { get; set; }

        public string OTP { get; set; }
    }
}
