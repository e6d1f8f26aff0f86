namespace CalleZo
{
    /// <summary>
    /// Dashboard tile kinds numbered 1 to 7, ending with Footer; zero is unnamed.
    /// </summary>
    public enum MyDashboardType
    {
        H2h = 1,

        TotalVisitors = 2,

        RefferalsRecived = 3,

        RefferalsGiven = 4,

        BusinessRecived = 5,

        BusinessGiven = 6,

        Footer =7
    }
}
