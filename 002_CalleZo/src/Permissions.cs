namespace CalleZo
{
    /// <summary>
    /// Request codes of the permissions the profile screen asks for.
    /// </summary>
    public enum Permissions
    {
        Camera = 1,
        ReadExternalStorage = 2
    }
}
