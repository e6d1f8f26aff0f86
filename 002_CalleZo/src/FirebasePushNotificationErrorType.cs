namespace CalleZo
{
    /// <summary>
    /// Push notification failure kinds; Unknown is 0, and the rest count up implicitly to 3.
    /// </summary>
    public enum FirebasePushNotificationErrorType
    {
        Unknown = 0,
        PermissionDenied,
        RegistrationFailed,
        UnregistrationFailed
    }
}
