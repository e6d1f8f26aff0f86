namespace CalleZo
{
    /// <summary>
    /// Push notification kinds: None (0) is the default, and WeekClose is highest at 6.
    /// </summary>
    public enum PushNotificationType
    {
        None =0,
        UserDetail =1,
        BusinessSlip=2,
        Referral =3,
        Feed =4,
        SpecificAsk=5,
        WeekClose=6
    }
}
