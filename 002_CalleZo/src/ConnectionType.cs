namespace CalleZo
{
    /// <summary>
    /// Connection scope: MyChapter is 0, and Other takes 1 implicitly.
    /// </summary>
    public enum ConnectionType
    {
        MyChapter = 0,
        Other
    }
}
