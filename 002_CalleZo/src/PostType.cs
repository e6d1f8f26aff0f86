namespace CalleZo
{
    /// <summary>
    /// Post kinds, with only UserPost at 1, so zero names none.
    /// </summary>
    public enum PostType
    {
        UserPost = 1
    }
}
