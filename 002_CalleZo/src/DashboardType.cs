namespace CalleZo
{
    /// <summary>
    /// Dashboard periods numbered 1 to 6, with Custom last; zero names no period.
    /// </summary>
    public enum DashboardType
    {
        CurrentWeek = 1,
        LastWeek = 2,
        Month = 3,
        Year = 4,
        LifeTime = 5,
        Custom = 6
    }
}
