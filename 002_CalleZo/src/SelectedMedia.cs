namespace CalleZo
{
    /// <summary>
    /// Selected media kind: Photos 0, then Videos 1 and Text 2 implicitly.
    /// </summary>
    public enum SelectedMedia
    {
        Photos = 0,
        Videos,
        Text
    }
}
