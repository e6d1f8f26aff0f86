namespace CalleZo
{
    /// <summary>
    /// Which referral slips a dashboard list shows: the member's own, or those given to the member.
    /// </summary>
    public enum TypeDashboardBusinessRefferal
    {
        MyBusiness = 1,
        CreatedForMe = 2
    }
}
