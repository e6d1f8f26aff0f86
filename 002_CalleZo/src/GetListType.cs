namespace CalleZo
{
    /// <summary>
    /// List filter: None 0 is the default, Given 1, Received 2.
    /// </summary>
    public enum GetListType
    {
        None = 0,
        Given = 1,
        Received = 2
    }
}
