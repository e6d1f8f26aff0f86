namespace CalleZo
{
    /// <summary>
    /// Left menu entries numbered contiguously from 0 to 11 in declaration order; MyDashboard, at
    /// 0, is the default value.
    /// </summary>
    public enum LeftMenuName
    {
        MyDashboard = 0,
        MyChapter = 1,
        ActivityFeed = 2,
        Connections = 3,
        LogActivity = 4,
        Messages = 5,
        AboutSOLVETRA = 6,
        Visitor = 7,
        MySpecificAsk = 8,
        Testimonial = 9,
        Meeting = 10,
        NearBy = 11
    }
}
