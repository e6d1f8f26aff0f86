namespace CalleZo.Droid
{
    /// <summary>
    /// Version component levels: None 0, then Major 1, Minor 2 and Build 3 implicitly.
    /// </summary>
    public enum AppVersionType
    {
        None = 0,
        Major,
        Minor,
        Build
    }
}
