namespace CalleZo
{
    /// <summary>
    /// Time periods for a chapter dashboard, numbered 1 to 3; zero names no period.
    /// </summary>
    public enum ChapterDashboardTimePeriod
    {
        LastWeek = 1,
        CurrentLT = 2,
        Lifetime = 3
    }
}
