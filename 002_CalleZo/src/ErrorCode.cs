namespace CalleZo
{
    /// <summary>
    /// Error codes: Default 0, UpdateOnly 1, UpdateWithLogin 2.
    /// </summary>
    public enum ErrorCode
    {
        Default = 0,
        UpdateOnly = 1,
        UpdateWithLogin = 2
    }
}
