namespace CalleZo
{
    /// <summary>
    /// Which thank-you slips a dashboard list shows: the member's own, or those given to the member.
    /// </summary>
    public enum TypeDashboardThankYou
    {
        MyAllThankYou = 1,
        AllThankYouCreatedForMe = 2
    }
}
